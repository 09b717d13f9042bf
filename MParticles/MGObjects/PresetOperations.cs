/*
 * Provides steps that match OnEveryUpdate's signature, so several can be chained on one emitter
 * with +=. Each step reads and writes only the particle it is given. The lifetime steps ignore the
 * seconds and work from Age / Lifetime, which AbstractEmitter.Update keeps below 1 by removing
 * expired particles first. The movement and rotation steps scale their change by the seconds.
 */
using MParticles.MMath;

namespace MParticles.MGObjects
{
    /// <summary>
    /// Per-particle update steps for an emitter's OnEveryUpdate, each given the elapsed seconds.
    /// </summary>
    public static class PresetOperations
    {
        /// <summary>Initial to midlife over the first half of life, midlife to final over the second.</summary>
        public static void UpdateAlphaBasedOnLifetimeUsingLerp(Particle particle, float seconds)
        {
            // Life 0.25 maps to t 0.5 of the first half, and life 0.75 to t 0.5 of the second.
            // With alphas 0, 1 and 0.5, these give 0.5 and 0.75.
            float life = particle.Age / particle.Lifetime;
            particle.Alpha = life < 0.5f
                ? MathUtils.Lerp(particle.InitialAlpha, particle.MidlifeAlpha, life * 2)
                : MathUtils.Lerp(particle.MidlifeAlpha, particle.FinalAlpha, life * 2 - 1);
        }

        public static void UpdateScaleBasedOnLifetimeUsingLerp(Particle particle, float seconds)
        {
            // One straight lerp over the whole life: scale 1 to 3 at Age 0.5 of 2 gives 1.5.
            particle.Scale = MathUtils.Lerp(particle.InitialScale, particle.FinalScale, particle.Age / particle.Lifetime);
        }

        /// <summary>Initial to midlife over the first half of life, midlife to final over the second.</summary>
        public static void UpdateColorBasedOnLifetimeUsingLerp(Particle particle, float seconds)
        {
            float life = particle.Age / particle.Lifetime;
            particle.Color = life < 0.5f
                ? Lerp(particle.InitialColor, particle.MidlifeColor, life * 2)
                : Lerp(particle.MidlifeColor, particle.FinalColor, life * 2 - 1);
        }

        public static void UpdateRotationBasedOnRotationVelocity(Particle particle, float seconds)
        {
            particle.Rotation += particle.RotationalVelocity * seconds;
        }

        public static void UpdateRotationAndRotationVelocityBasedOnRotationAcceleration(Particle particle, float seconds)
        {
            // Velocity changes first, so Rotation moves by the new velocity: 10 plus 20 over 1 s
            // gives 30 for both.
            particle.RotationalVelocity += particle.RotationalAcceleration * seconds;
            particle.Rotation += particle.RotationalVelocity * seconds;
        }

        public static void UpdatePositionBasedOnVelocity(Particle particle, float seconds)
        {
            particle.Position += particle.Velocity * seconds;
        }

        /// <summary>Moves along the particle's Rotation at the speed of its velocity's length.</summary>
        public static void UpdatePositionBasedOnRotationAndVelocity(Particle particle, float seconds)
        {
            // Only the velocity's length is used and its direction is ignored. (3,4) has speed 5,
            // so 2 s at Rotation 90 moves (0,10).
            float speed = (float)System.Math.Sqrt(particle.Velocity.X * particle.Velocity.X + particle.Velocity.Y * particle.Velocity.Y);
            particle.Position += MathUtils.PointOnCircle(particle.Rotation, speed * seconds);
        }

        public static void UpdatePositionAndVelocityBasedOnExternalForce(Particle particle, float seconds)
        {
            // Same order as the rotation step: force (2,4) on velocity (0,-10) for 1 s gives a
            // velocity and a move of (2,-6).
            particle.Velocity += particle.ExternalForce * seconds;
            particle.Position += particle.Velocity * seconds;
        }

        private static Vector3 Lerp(Vector3 from, Vector3 to, float amount)
        {
            return new Vector3(MathUtils.Lerp(from.X, to.X, amount), MathUtils.Lerp(from.Y, to.Y, amount), MathUtils.Lerp(from.Z, to.Z, amount));
        }
    }
}
