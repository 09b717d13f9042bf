/*
 * Makes smoke that rises from the emitter and spreads. Particles start dark and invisible, fade in
 * to half alpha by midlife, then fade out while turning white and growing. They start moving
 * upward with a small sideways spread and are then acted on by an external force. All particles
 * share the one cloud sprite, which RefreshUserObject updates from each particle's state.
 */
using MParticles.MGObjects;
using MParticles.Renderers.SFML;
using SFML.Graphics;
using SFML.Window;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class SmokeEmitter : AbstractEmitter
    {
        public SmokeEmitter()
        {
            // SmokeParticleInit only runs the base initializer, so every starting value comes from
            // SetupInitialParticleProperties.
            ParticleInitialization = SmokeParticleInit;
            OnEveryUpdate += PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp;
            OnEveryUpdate += PresetOperations.UpdateScaleBasedOnLifetimeUsingLerp;
            // No rotation operation is registered, so Rotation keeps whatever value the
            // initializer gave it.
            OnEveryUpdate += PresetOperations.UpdateColorBasedOnLifetimeUsingLerp;

            // This operation takes the place of a plain velocity update and applies the
            // ExternalForce range set below.
            OnEveryUpdate += PresetOperations.UpdatePositionAndVelocityBasedOnExternalForce;
            OnRefreshUserObject += RefreshUserObject;

            var texture = new Texture("Assets\\Cloud001.png");
            // Integer halving of the unsigned size puts the origin at the texture centre, so the
            // sprite scales about its middle.
            var sprite = new Sprite(texture) { Origin = new Vector2f(texture.Size.X / 2, texture.Size.Y / 2) };
            OnParticleCreated += particle => particle.UserObject = sprite;
        }

        protected override void SetupInitialEmitterProperties()
        {
            base.SetupInitialEmitterProperties();
            EmitterProperties.ParticlesPerInterval = 150;
            EmitterProperties.MaxParticles = 2000;
            // The position is set here, so SmokeParticleSystem can add the emitter without placing
            // it.
            EmitterProperties.Position = new Vector2(400, 300);
            EmitterProperties.EmissionStyle = EmissionStyle.Continual;
        }

        protected override void SetupInitialParticleProperties()
        {
            ParticleProperties.LifetimeMin = 3f;
            ParticleProperties.LifetimeMax = 4.25f;

            // Alpha rises from 0 to 0.5 at midlife and drops back to 0, so each puff fades in and
            // then out.
            ParticleProperties.InitialAlphaMin = 0f;
            ParticleProperties.InitialAlphaMax = 0f;

            ParticleProperties.MidlifeAlphaMin = 0.5f;
            ParticleProperties.MidlifeAlphaMax = 0.5f;

            ParticleProperties.FinalAlphaMin = 0f;
            ParticleProperties.FinalAlphaMax = 0f;

            ParticleProperties.InitialScaleMin = 0.05f;
            ParticleProperties.InitialScaleMax = 0.15f;

            ParticleProperties.FinalScaleMin = 0.15f;
            ParticleProperties.FinalScaleMax = 0.75f;

            // The colour goes from near black (0–32) through grey (64–128) to pure white.
            ParticleProperties.InitialColorMin = new Vector3(0f, 0f, 0f);
            ParticleProperties.InitialColorMax = new Vector3(32, 32, 32);

            ParticleProperties.MidlifeColorMin = new Vector3(64, 64, 64);
            ParticleProperties.MidlifeColorMax = new Vector3(128, 128, 128);

            ParticleProperties.FinalColorMin = new Vector3(255f, 255f, 255f);
            ParticleProperties.FinalColorMax = new Vector3(255f, 255f, 255f);

            // The y value is fixed at -60. SFML's y axis points down, so the particles start
            // moving upward, with x varying between -10 and 10.
            ParticleProperties.VelocityMin = new Vector2(-10, -60);
            ParticleProperties.VelocityMax = new Vector2(10, -60);

            // Both components are positive, which points toward the right and down on screen.
            ParticleProperties.ExternalForceMin = new Vector2(5, 5);
            ParticleProperties.ExternalForceMax = new Vector2(15,15);

            ParticleProperties.PositionOffsetFromEmitterPosition = true;

            ParticleProperties.InterpolateMinMaxAcceleration = false;
            ParticleProperties.InterpolateMinMaxExternalForce = false;
            ParticleProperties.InterpolateMinMaxFinalColor = true;
            ParticleProperties.InterpolateMinMaxInitialColor = true;
            ParticleProperties.InterpolateMinMaxMidColor = true;
            ParticleProperties.InterpolateMinMaxPosition = false;
            ParticleProperties.InterpolateMinMaxVelocity = false;
        }

        public void SmokeParticleInit(Particle particle)
        {
            InitializeParticleUsingInitialProperties(particle);

        }

        /// <summary>
        /// Same mapping as the other emitters. For example, alpha 0.25 gives 63.75, which is stored
        /// as 63.
        /// </summary>
        private void RefreshUserObject(Particle particle)
        {
            var sprite = (Sprite)particle.UserObject;
            sprite.Position = new Vector2f(particle.Position.X, particle.Position.Y);
            sprite.Color = new Color((byte)particle.Color.X, (byte)particle.Color.Y, (byte)particle.Color.Z, (byte)(particle.Alpha * 255f));
            sprite.Rotation = particle.Rotation;
            sprite.Scale = new Vector2f(particle.Scale, particle.Scale);
        }
    }
}
