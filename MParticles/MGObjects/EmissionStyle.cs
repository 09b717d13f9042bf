namespace MParticles.MGObjects
{
    public enum EmissionStyle
    {
        /// <summary>ParticlesPerInterval spread evenly over each interval.</summary>
        Continual,
        /// <summary>ParticlesPerInterval all at once, each interval.</summary>
        AllTogether,
        /// <summary>ParticlesPerInterval all at once, at an interval only when none of the emitter's particles is alive.</summary>
        ONE_SHOT_ONLY_IF_NO_PARTICLES_EXIST
    }
}
