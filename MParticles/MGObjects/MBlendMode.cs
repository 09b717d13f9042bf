namespace MParticles.MGObjects
{
    public enum MBlendMode
    {
        /// <summary>Normal alpha blending.</summary>
        Alpha,
        Additive
    }
}
