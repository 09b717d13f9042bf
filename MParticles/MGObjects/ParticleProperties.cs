/*
 * Holds the ranges InitializeParticleUsingInitialProperties draws from, once per particle at
 * emission, so a change affects only particles emitted after it. Every value starts at zero.
 */
namespace MParticles.MGObjects
{
    /// <summary>
    /// The ranges a new particle's values are picked from. Min may be larger than Max.
    /// </summary>
    public class ParticleProperties
    {
        public float LifetimeMin { get; set; }
        public float LifetimeMax { get; set; }
        public float InitialAlphaMin { get; set; }
        public float InitialAlphaMax { get; set; }
        public float MidlifeAlphaMin { get; set; }
        public float MidlifeAlphaMax { get; set; }
        public float FinalAlphaMin { get; set; }
        public float FinalAlphaMax { get; set; }
        public float InitialScaleMin { get; set; }
        public float InitialScaleMax { get; set; }
        public float FinalScaleMin { get; set; }
        public float FinalScaleMax { get; set; }
        /// <summary>
        /// Degrees per second, since the rotation steps add this times the elapsed seconds to
        /// Rotation, which is in degrees. The acceleration pair is in degrees per second squared.
        /// </summary>
        public float RotationalVelocityMin { get; set; }
        public float RotationalVelocityMax { get; set; }
        public float RotationalAccelerationMin { get; set; }
        public float RotationalAccelerationMax { get; set; }
        /// <summary>
        /// Relative to the emitter when PositionOffsetFromEmitterPosition is set: Min (0,0) and Max
        /// (10,20) with the emitter at (1000,2000) give X from 1000 to 1010.
        /// </summary>
        public Vector2 PositionMin { get; set; }
        public Vector2 PositionMax { get; set; }
        public Vector2 VelocityMin { get; set; }
        public Vector2 VelocityMax { get; set; }
        public Vector2 ExternalForceMin { get; set; }
        public Vector2 ExternalForceMax { get; set; }
        /// <summary>
        /// Components run from 0 to 255, as in Particle.Color.
        /// </summary>
        public Vector3 InitialColorMin { get; set; }
        public Vector3 InitialColorMax { get; set; }
        public Vector3 MidlifeColorMin { get; set; }
        public Vector3 MidlifeColorMax { get; set; }
        public Vector3 FinalColorMin { get; set; }
        public Vector3 FinalColorMax { get; set; }

        /// <summary>Adds the emitter's position to the picked position.</summary>
        public bool PositionOffsetFromEmitterPosition { get; set; }

        // True: one random point on the segment from Min to Max. False: each component on its own.
        public bool InterpolateMinMaxAcceleration { get; set; }
        public bool InterpolateMinMaxExternalForce { get; set; }
        public bool InterpolateMinMaxFinalColor { get; set; }
        public bool InterpolateMinMaxInitialColor { get; set; }
        /// <summary>
        /// Governs the MidlifeColor pair.
        /// </summary>
        public bool InterpolateMinMaxMidColor { get; set; }
        public bool InterpolateMinMaxPosition { get; set; }
        public bool InterpolateMinMaxVelocity { get; set; }
    }
}
