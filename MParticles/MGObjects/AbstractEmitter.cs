/*
 * Keeps a list of live particles and, on each Update, ages them, drops those whose Age has reached
 * their Lifetime, runs OnEveryUpdate on the rest and then emits. Emission timing lives in one
 * countdown that may go negative, so one long frame can emit several steps' worth.
 * ParticleInitialization fills each new particle; InitializeParticleUsingInitialProperties is one
 * such method, and it draws from ParticleProperties with the emitter's single Random. A subclass
 * must set ParticleInitialization before the first Update, because Emit invokes it without a null
 * check.
 */
using System;
using System.Collections.Generic;
using MParticles.MMath;

namespace MParticles.MGObjects
{
    /// <summary>
    /// Emits particles by its EmitterProperties, picks each new particle's values from its
    /// ParticleProperties and updates its live particles through OnEveryUpdate.
    /// </summary>
    public abstract class AbstractEmitter
    {
        /// <summary>
        /// Seconds until the next emission step. It starts at 0, so the first Update emits at once,
        /// and it goes below zero while steps are owed.
        /// </summary>
        private float secondsUntilEmission;

        protected AbstractEmitter()
        {
            EmitterProperties = new EmitterProperties();
            ParticleProperties = new ParticleProperties();
            // A subclass's overrides of these run before its own constructor body, so any values
            // that body sets win over them.
            SetupInitialEmitterProperties();
            SetupInitialParticleProperties();
        }

        public EmitterProperties EmitterProperties { get; set; }
        public ParticleProperties ParticleProperties { get; set; }
        public List<Particle> Particles { get; } = new List<Particle>();
        public Random RandomNumber { get; } = new Random();

        /// <summary>Sets up a new particle.</summary>
        public Action<Particle> ParticleInitialization { get; set; }
        public Action<Particle> OnParticleCreated { get; set; }
        /// <summary>Runs on every live particle each update, with the elapsed seconds.</summary>
        public Action<Particle, float> OnEveryUpdate { get; set; }
        /// <summary>Brings the particle's UserObject up to date before it is drawn.</summary>
        public Action<Particle> OnRefreshUserObject { get; set; }

        protected virtual void SetupInitialEmitterProperties()
        {
        }

        // Every range stays zero, so a particle lives 0 seconds.
        protected virtual void SetupInitialParticleProperties()
        {
        }

        public void Update(float seconds)
        {
            // Ageing comes first and removal second, so OnEveryUpdate never sees a particle whose
            // Age has reached its Lifetime, and Age / Lifetime stays below 1 in the lifetime
            // lerps. A particle with Lifetime 0 is removed on the first Update after it is
            // emitted.
            foreach (Particle particle in Particles)
                particle.Age += seconds;
            Particles.RemoveAll(particle => particle.Age >= particle.Lifetime);
            foreach (Particle particle in Particles)
                OnEveryUpdate?.Invoke(particle, seconds);
            // Emitting last means a new particle starts with Age 0 and is untouched by
            // OnEveryUpdate until the next Update.
            Emit(seconds);
        }

        private void Emit(float seconds)
        {
            bool continual = EmitterProperties.EmissionStyle == EmissionStyle.Continual;
            bool oneShot = EmitterProperties.EmissionStyle == EmissionStyle.ONE_SHOT_ONLY_IF_NO_PARTICLES_EXIST;
            float interval = (float)EmitterProperties.EmissionRate.TotalSeconds;
            secondsUntilEmission -= seconds;
            // Each pass is one emission step. The one-shot style stops as soon as any particle is
            // alive and leaves the countdown negative, so its emission fires in the first Update
            // that finds the list empty.
            while (secondsUntilEmission <= 0 && !(oneShot && Particles.Count > 0))
            {
                int count = continual ? 1 : EmitterProperties.ParticlesPerInterval;
                // The cap is checked per particle. Particles it blocks are dropped, not owed,
                // because the countdown still advances below.
                for (int i = 0; i < count && Particles.Count < EmitterProperties.MaxParticles; i++)
                {
                    Particle particle = new Particle();
                    ParticleInitialization(particle);
                    OnParticleCreated?.Invoke(particle);
                    Particles.Add(particle);
                }
                // Continual steps by interval / ParticlesPerInterval with one particle each. With
                // 1 s and 10, an Update of 0.25 s moves the countdown from -0.25 through -0.15 and
                // -0.05 to 0.05, emitting 3.
                secondsUntilEmission += continual ? interval / EmitterProperties.ParticlesPerInterval : interval;
            }
        }

        /// <summary>
        /// Fits ParticleInitialization's signature. Each range pair is drawn on its own from the
        /// same Random, and Acceleration and Rotation stay zero.
        /// </summary>
        protected void InitializeParticleUsingInitialProperties(Particle particle)
        {
            ParticleProperties properties = ParticleProperties;
            particle.Lifetime = RandomNumber.Between(properties.LifetimeMin, properties.LifetimeMax);
            particle.InitialAlpha = RandomNumber.Between(properties.InitialAlphaMin, properties.InitialAlphaMax);
            particle.MidlifeAlpha = RandomNumber.Between(properties.MidlifeAlphaMin, properties.MidlifeAlphaMax);
            particle.FinalAlpha = RandomNumber.Between(properties.FinalAlphaMin, properties.FinalAlphaMax);
            particle.InitialScale = RandomNumber.Between(properties.InitialScaleMin, properties.InitialScaleMax);
            particle.FinalScale = RandomNumber.Between(properties.FinalScaleMin, properties.FinalScaleMax);
            particle.RotationalVelocity = RandomNumber.Between(properties.RotationalVelocityMin, properties.RotationalVelocityMax);
            particle.RotationalAcceleration = RandomNumber.Between(properties.RotationalAccelerationMin, properties.RotationalAccelerationMax);
            particle.Position = Between(properties.PositionMin, properties.PositionMax, properties.InterpolateMinMaxPosition);
            // The offset is added after the pick, so Min and Max are relative to
            // EmitterProperties.Position when this flag is set.
            if (properties.PositionOffsetFromEmitterPosition)
                particle.Position += EmitterProperties.Position;
            particle.Velocity = Between(properties.VelocityMin, properties.VelocityMax, properties.InterpolateMinMaxVelocity);
            particle.ExternalForce = Between(properties.ExternalForceMin, properties.ExternalForceMax, properties.InterpolateMinMaxExternalForce);
            particle.InitialColor = Between(properties.InitialColorMin, properties.InitialColorMax, properties.InterpolateMinMaxInitialColor);
            particle.MidlifeColor = Between(properties.MidlifeColorMin, properties.MidlifeColorMax, properties.InterpolateMinMaxMidColor);
            particle.FinalColor = Between(properties.FinalColorMin, properties.FinalColorMax, properties.InterpolateMinMaxFinalColor);
            // The live values start equal to the initial ones, so a particle drawn before any
            // OnEveryUpdate shows its initial alpha, scale and colour.
            particle.Alpha = particle.InitialAlpha;
            particle.Scale = particle.InitialScale;
            particle.Color = particle.InitialColor;
        }

        // Interpolate: one random t for the whole vector, a point on the segment from min to max;
        // otherwise each component is picked on its own.
        private Vector2 Between(Vector2 min, Vector2 max, bool interpolate)
        {
            float t = RandomNumber.Between(0, 1);
            // With Min (0,0), Max (10,20) and t 0.3, interpolation gives (3,6), so Y is always
            // twice X. Without interpolation, X and Y come from separate draws.
            return new Vector2(Between(min.X, max.X, t, interpolate), Between(min.Y, max.Y, t, interpolate));
        }

        private Vector3 Between(Vector3 min, Vector3 max, bool interpolate)
        {
            float t = RandomNumber.Between(0, 1);
            return new Vector3(Between(min.X, max.X, t, interpolate), Between(min.Y, max.Y, t, interpolate), Between(min.Z, max.Z, t, interpolate));
        }

        private float Between(float min, float max, float t, bool interpolate)
        {
            return interpolate ? MathUtils.Lerp(min, max, t) : RandomNumber.Between(min, max);
        }
    }
}
