/*
 * Emits one spray of 500 sprites scaled by 5 that launch upward and are pushed back down by a
 * downward external force. As they go they spin, shift from red to white to blue and fade. The
 * constructor registers lifetime interpolation, rotation and force-driven movement, and gives each
 * particle the single shared Sprite. PointParticleInit only applies the ranges from
 * SetupInitialParticleProperties. RefreshUserObject writes each particle's position, color, alpha,
 * rotation and scale onto the shared Sprite in turn.
 */
using MParticles.MGObjects;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class FountainEmitter : AbstractEmitter
    {
        public FountainEmitter()
			: base()
		{
            this.ParticleInitialization = PointParticleInit;

            this.OnEveryUpdate += PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp;
            this.OnEveryUpdate += PresetOperations.UpdateScaleBasedOnLifetimeUsingLerp;
            this.OnEveryUpdate += PresetOperations.UpdateColorBasedOnLifetimeUsingLerp;
            this.OnEveryUpdate += PresetOperations.UpdateRotationBasedOnRotationVelocity;
            this.OnEveryUpdate += PresetOperations.UpdatePositionAndVelocityBasedOnExternalForce;

            this.OnRefreshUserObject += RefreshUserObject;

            // Doing it this way so that to make a static copy of the sprite that we will use for every particle.
            global::SFML.Graphics.Texture texture = new global::SFML.Graphics.Texture("Assets\\1x1.png");
            global::SFML.Graphics.Sprite sprite = new global::SFML.Graphics.Sprite(texture);
            // A center origin makes the spin pivot around the sprite's middle.
            sprite.Origin = new global::SFML.Window.Vector2f(texture.Size.X / 2, texture.Size.Y / 2);

            this.OnParticleCreated += (particle) =>
            {
                // Every particle references this same Sprite; it holds only the last refreshed
                // particle's state.
                particle.UserObject = sprite;

            };
		}

		protected override void SetupInitialEmitterProperties()
		{
			base.SetupInitialEmitterProperties();

            EmitterProperties.ParticlesPerInterval = 500;
			// The cap is raised to 3000, above the batch of 500.
			EmitterProperties.MaxParticles = 3000;
			EmitterProperties.EmissionStyle = EmissionStyle.ONE_SHOT_ONLY_IF_NO_PARTICLES_EXIST;
		}

        

        protected override void SetupInitialParticleProperties()
        {
            ParticleProperties.LifetimeMin = 1.5f;
            ParticleProperties.LifetimeMax = 2.0f;

            ParticleProperties.InitialAlphaMin = 1.00f;
            ParticleProperties.InitialAlphaMax = 1.00f;

            ParticleProperties.MidlifeAlphaMin = 1.00f;
            ParticleProperties.MidlifeAlphaMax = 1.00f;

            ParticleProperties.FinalAlphaMin = 0.00f;
            ParticleProperties.FinalAlphaMax = 0.00f;

            // Scale is 5 at both birth and death, so size never changes.
            ParticleProperties.InitialScaleMin = 5f;
            ParticleProperties.InitialScaleMax = 5f;

            ParticleProperties.FinalScaleMin = 5f;
            ParticleProperties.FinalScaleMax = 5f;
            
            // The rotational velocity range of -200 to 200 is double the ±100 used by the fire,
            // ember and smoke emitters.
            ParticleProperties.RotationalVelocityMin = -200.0f;
            ParticleProperties.RotationalVelocityMax = 200.0f;
            
            ParticleProperties.InitialColorMin = new Vector3(255.0f, 0.0f, 0.0f);
            ParticleProperties.InitialColorMax = new Vector3(255.0f, 0.0f, 0.0f);

            ParticleProperties.MidlifeColorMin = new Vector3(255.0f, 255.0f, 255.0f);
            ParticleProperties.MidlifeColorMax = new Vector3(255.0f, 255.0f, 255.0f);

            ParticleProperties.FinalColorMin = new Vector3(0.0f, 0.0f, 255.0f);
            ParticleProperties.FinalColorMax = new Vector3(0.0f, 0.0f, 255.0f);
            
            // Launch Y is fixed at -100, upward on screen, while X spans -50 to 50, so particles
            // fan out sideways.
            ParticleProperties.VelocityMin = new Vector2(-50.0f, -100.0f);
            ParticleProperties.VelocityMax = new Vector2(50.0f, -100.0f);
            
            // Force Y of +200 points down on screen, against the upward launch, and X of -25 to 25
            // adds sideways drift.
            ParticleProperties.ExternalForceMin = new Vector2(-25.0f, 200.0f);
            ParticleProperties.ExternalForceMax = new Vector2(25.0f, 200.0f);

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
			this.InitializeParticleUsingInitialProperties(particle);
		}

		private void RefreshUserObject(Particle particle)
		{
            global::SFML.Graphics.Sprite sprite = (global::SFML.Graphics.Sprite)particle.UserObject;
            
            sprite.Position = new global::SFML.Window.Vector2f(particle.Position.X, particle.Position.Y);

            // At midlife, color (255, 255, 255) with alpha 1 yields opaque white (255, 255, 255,
            // 255).
            sprite.Color = new global::SFML.Graphics.Color((byte)particle.Color.X, (byte)particle.Color.Y, (byte)particle.Color.Z, (byte)(particle.Alpha * 255.0f));
            
            sprite.Rotation = particle.Rotation;

            sprite.Scale = new global::SFML.Window.Vector2f(particle.Scale, particle.Scale);
        }
    }
}
