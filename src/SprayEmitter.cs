/*
 * Sprays particles up and to the left from the emitter, then an external force pulls them down.
 * They spin, change from red through white to blue, stay fully opaque until midlife, and then fade
 * out. All particles share one sprite drawn at a fixed scale of 5, which RefreshUserObject updates
 * from each particle's state.
 */
using MParticles.MGObjects;
using MParticles.Renderers.SFML;
using SFML.Graphics;
using SFML.Window;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class SprayEmitter : AbstractEmitter
    {

        public SprayEmitter()
        {
            ParticleInitialization = PointParticleInit;
            OnEveryUpdate += PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp;
            OnEveryUpdate += PresetOperations.UpdateScaleBasedOnLifetimeUsingLerp;
            OnEveryUpdate += PresetOperations.UpdateColorBasedOnLifetimeUsingLerp;
            // Rotation changes at a constant rate taken from the RotationalVelocity range; there
            // is no rotational acceleration step.
            OnEveryUpdate += PresetOperations.UpdateRotationBasedOnRotationVelocity;
            OnEveryUpdate += PresetOperations.UpdatePositionAndVelocityBasedOnExternalForce;
            OnRefreshUserObject += RefreshUserObject;

            var texture = new Texture("Assets\\1x1.png");
           // For a 1-pixel texture, Size / 2 is 0 in integer division, so the origin falls at the
           // top-left corner.
           var sprite = new Sprite(texture) { Origin = new Vector2f(texture.Size.X / 2, texture.Size.Y / 2) };
            OnParticleCreated += particle => particle.UserObject = sprite;
        }

        protected override void SetupInitialEmitterProperties()
        {
            base.SetupInitialEmitterProperties();
            // 500 particles per interval, with no more than 3000 alive at once.
            EmitterProperties.ParticlesPerInterval = 500;
            EmitterProperties.MaxParticles = 3000;
            EmitterProperties.EmissionStyle = EmissionStyle.Continual;
        }

        protected override void SetupInitialParticleProperties()
        {
            ParticleProperties.LifetimeMin = 1.5f;
            ParticleProperties.LifetimeMax = 2f;

            // Alpha is 1 at spawn and at midlife, so fading happens only in the second half of the
            // life.
            ParticleProperties.InitialAlphaMin = 1f;
            ParticleProperties.InitialAlphaMax = 1f;

            ParticleProperties.MidlifeAlphaMin = 1f;
            ParticleProperties.MidlifeAlphaMax = 1f;

            ParticleProperties.FinalAlphaMin = 0f;
            ParticleProperties.FinalAlphaMax = 0f;

            // Initial and final scale are both 5, so the scale update leaves the size unchanged.
            ParticleProperties.InitialScaleMin = 5f;
            ParticleProperties.InitialScaleMax = 5f;

            ParticleProperties.FinalScaleMin = 5f;
            ParticleProperties.FinalScaleMax = 5f;

            ParticleProperties.RotationalVelocityMin = -200f;
            ParticleProperties.RotationalVelocityMax = 200f;

            // The colour runs red (255, 0, 0) to white at midlife, then to blue (0, 0, 255).
            ParticleProperties.InitialColorMin = new Vector3(255f, 0f, 0f);
            ParticleProperties.InitialColorMax = new Vector3(255f, 0f, 0f);

            ParticleProperties.MidlifeColorMin = new Vector3(255f, 255f, 255f);
            ParticleProperties.MidlifeColorMax = new Vector3(255f, 255f, 255f);

            ParticleProperties.FinalColorMin = new Vector3(0f, 0f, 255f);
            ParticleProperties.FinalColorMax = new Vector3(0f, 0f, 255f);

            // The x ends are -120 and -240, both leftward. The y value is fixed at -100, which is
            // upward on screen.
            ParticleProperties.VelocityMin = new Vector2(-120, -100);
            ParticleProperties.VelocityMax = new Vector2(-240, -100);

            // The force's y of 200 points down, against the -100 upward start.
            ParticleProperties.ExternalForceMin = new Vector2(-25, 200);
            ParticleProperties.ExternalForceMax = new Vector2(-50, 200);

            ParticleProperties.PositionOffsetFromEmitterPosition = true;

            ParticleProperties.InterpolateMinMaxAcceleration = false;
            ParticleProperties.InterpolateMinMaxExternalForce = false;
            ParticleProperties.InterpolateMinMaxFinalColor = false;
            ParticleProperties.InterpolateMinMaxInitialColor = false;
            ParticleProperties.InterpolateMinMaxMidColor = false;
            ParticleProperties.InterpolateMinMaxPosition = false;
            ParticleProperties.InterpolateMinMaxVelocity = false;
        }

        public void PointParticleInit(Particle particle)
        {
            InitializeParticleUsingInitialProperties(particle);

        }

        /// <summary>
        /// Same mapping as the other emitters. For example, alpha 1 gives 255.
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
