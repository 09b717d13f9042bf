namespace MParticles.MGObjects
{
    public enum EmissionStyle
    {
        /// <summary>ParticlesPerInterval spread evenly over each interval.</summary>
        Continual,
        /// <summary>ParticlesPerInterval all at once, each interval.</summary>
        AllTogether,
        /// <summary>ParticlesPerInterval all at once, once an interval has passed and none of the emitter's particles is alive.</summary>
        ONE_SHOT_ONLY_IF_NO_PARTICLES_EXIST
    }
}
