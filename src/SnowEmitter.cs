/*
 * Makes snow. Particles spawn along a horizontal line centred on the emitter, fall downward with a
 * slight sideways drift, spin, and stay white while fading out during the second half of a 4 to 8
 * second life. No scale operation is registered, so each flake keeps its spawn size. Every
 * particle shares the one cloud sprite, which RefreshUserObject updates from each particle's
 * state.
 */
using MParticles.MGObjects;
using MParticles.Renderers.SFML;
using SFML.Graphics;
using SFML.Window;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class SnowEmitter : AbstractEmitter
    {
        public SnowEmitter()
        {
            // LineParticleInit only calls the base initializer; the line shape comes from the
            // PositionMin and PositionMax range below.
            ParticleInitialization = LineParticleInit;
            OnEveryUpdate += PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp;
            OnEveryUpdate += PresetOperations.UpdateColorBasedOnLifetimeUsingLerp;
            // Spin comes from the RotationalVelocity range of -100 to 100 set below.
            OnEveryUpdate += PresetOperations.UpdateRotationAndRotationVelocityBasedOnRotationAcceleration;
            // This is plain velocity movement with no external force applied.
            OnEveryUpdate += PresetOperations.UpdatePositionBasedOnVelocity;
            OnRefreshUserObject += RefreshUserObject;

            var texture = new Texture("Assets\\Cloud001.png");
            var sprite = new Sprite(texture) { Origin = new Vector2f(texture.Size.X / 2, texture.Size.Y / 2) };
            OnParticleCreated += particle => particle.UserObject = sprite;
        }

        protected override void SetupInitialEmitterProperties()
        {
            base.SetupInitialEmitterProperties();
            EmitterProperties.ParticlesPerInterval = 150;
            EmitterProperties.MaxParticles = 2000;
            EmitterProperties.EmissionStyle = EmissionStyle.Continual;
        }

        protected override void SetupInitialParticleProperties()
        {
            ParticleProperties.LifetimeMin = 4f;
            ParticleProperties.LifetimeMax = 8f;

            // Alpha holds at 0.5 until midlife and only then falls to 0.
            ParticleProperties.InitialAlphaMin = 0.5f;
            ParticleProperties.InitialAlphaMax = 0.5f;

            ParticleProperties.MidlifeAlphaMin = 0.5f;
            ParticleProperties.MidlifeAlphaMax = 0.5f;

            ParticleProperties.FinalAlphaMin = 0f;
            ParticleProperties.FinalAlphaMax = 0f;

            // Only initial scale is set, because no scale update is registered.
            ParticleProperties.InitialScaleMin = 0.01f;
            ParticleProperties.InitialScaleMax = 0.1f;


            ParticleProperties.RotationalVelocityMin = -100;
            ParticleProperties.RotationalVelocityMax = 100;

            // The x offset spans -400 to 400 with y at 0. With the emitter at (400, -50), flakes
            // spawn from x 0 to 800 along y -50.
            ParticleProperties.PositionMin = new Vector2(-400, 0);
            ParticleProperties.PositionMax = new Vector2(400, 0);

            ParticleProperties.InitialColorMin = new Vector3(255f, 255f, 255f);
            ParticleProperties.InitialColorMax = new Vector3(255f, 255f, 255f);

            ParticleProperties.MidlifeColorMin = new Vector3(255f, 255f, 255f);
            ParticleProperties.MidlifeColorMax = new Vector3(255f, 255f, 255f);

            ParticleProperties.FinalColorMin = new Vector3(255f, 255f, 255f);
            ParticleProperties.FinalColorMax = new Vector3(255f, 255f, 255f);

            // Positive y is downward in SFML, so flakes fall at 50 to 100 while drifting sideways
            // by at most 5.
            ParticleProperties.VelocityMin = new Vector2(-5, 50);
            ParticleProperties.VelocityMax = new Vector2(5, 100);

            ParticleProperties.PositionOffsetFromEmitterPosition = true;
            ParticleProperties.InterpolateMinMaxAcceleration = false;
            ParticleProperties.InterpolateMinMaxExternalForce = false;
            ParticleProperties.InterpolateMinMaxFinalColor = false;
            ParticleProperties.InterpolateMinMaxInitialColor = false;
            ParticleProperties.InterpolateMinMaxMidColor = false;
            ParticleProperties.InterpolateMinMaxPosition = true;
            ParticleProperties.InterpolateMinMaxVelocity = false;
        }

        public void LineParticleInit(Particle particle)
        {
            InitializeParticleUsingInitialProperties(particle);

        }

        /// <summary>
        /// Colour stays 255 on each channel, so only the alpha byte changes. For example, 0.5
        /// becomes 127.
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
