/*
 * Emits a batch of short-lived orange flames along a horizontal line under the emitter's position.
 * An upward external force stronger than the ember emitter's moves them, and they are drawn
 * additively. The constructor registers lifetime interpolation of alpha, scale and color,
 * rotation, and force-driven movement, and gives every flame the single shared Sprite.
 * SetupInitialParticleProperties supplies the ranges that LineParticleInit applies unchanged.
 * RefreshUserObject then copies each flame's state onto the Sprite.
 */
using MParticles.MGObjects;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class FireEmitter : AbstractEmitter
    {
        public FireEmitter()
			: base()
		{
            this.ParticleInitialization = LineParticleInit;

            this.OnEveryUpdate += PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp;
            this.OnEveryUpdate += PresetOperations.UpdateScaleBasedOnLifetimeUsingLerp;
            this.OnEveryUpdate += PresetOperations.UpdateColorBasedOnLifetimeUsingLerp;
            this.OnEveryUpdate += PresetOperations.UpdateRotationBasedOnRotationVelocity;
            // Position and velocity change through the external force; no starting velocity range
            // is set.
            this.OnEveryUpdate += PresetOperations.UpdatePositionAndVelocityBasedOnExternalForce;


            this.OnRefreshUserObject += RefreshUserObject;

            // Doing it this way so that to make a static copy of the sprite that we will use for every particle.
            global::SFML.Graphics.Texture texture = new global::SFML.Graphics.Texture("Assets\\Flame.png");
            global::SFML.Graphics.Sprite sprite = new global::SFML.Graphics.Sprite(texture);
            // Origin at the texture center, with integer halving of the unsigned size.
            sprite.Origin = new global::SFML.Window.Vector2f(texture.Size.X / 2, texture.Size.Y / 2);

            this.OnParticleCreated += (particle) =>
            {
                // One Sprite for every flame; RefreshUserObject overwrites all of its drawn fields
                // per particle.
                particle.UserObject = sprite;

            };
		}

		protected override void SetupInitialEmitterProperties()
		{
			base.SetupInitialEmitterProperties();

            // 100 flames per batch, well under the 2000 cap.
            EmitterProperties.ParticlesPerInterval = 100;
			EmitterProperties.MaxParticles = 2000;
			EmitterProperties.EmissionStyle = EmissionStyle.ONE_SHOT_ONLY_IF_NO_PARTICLES_EXIST;
			// Additive blending makes overlapping flames add their colors and brighten toward
			// white.
			EmitterProperties.BlendMode = MBlendMode.Additive;
		}

        

        protected override void SetupInitialParticleProperties()
        {
            // Lifetimes of 0.5 to 1.15 seconds keep flames far shorter-lived than the 2.5 to 3.15
            // second embers.
            ParticleProperties.LifetimeMin = 0.5f;
            ParticleProperties.LifetimeMax = 1.15f;

            ParticleProperties.InitialAlphaMin = 0.00f;
            ParticleProperties.InitialAlphaMax = 0.00f;

            // Midlife alpha 0.65 becomes 165 after RefreshUserObject multiplies by 255 (165.75)
            // and truncates.
            ParticleProperties.MidlifeAlphaMin = 0.65f;
            ParticleProperties.MidlifeAlphaMax = 0.65f;

            ParticleProperties.FinalAlphaMin = 0.00f;
            ParticleProperties.FinalAlphaMax = 0.00f;

            // Flames start at 0.4 to 0.5 of the texture size.
            ParticleProperties.InitialScaleMin = 0.4f;
            ParticleProperties.InitialScaleMax = 0.5f;

            ParticleProperties.FinalScaleMin = 0.3f;
            ParticleProperties.FinalScaleMax = 0.15f;
            
            ParticleProperties.RotationalVelocityMin = -100.0f;
            ParticleProperties.RotationalVelocityMax = 100.0f;
            
            // A zero-height spawn range puts flames on a 100-unit horizontal line around the
            // emitter.
            ParticleProperties.PositionMin = new Vector2(-50.0f, 0.0f);
            ParticleProperties.PositionMax = new Vector2(50.0f, 0.0f);
            
            ParticleProperties.InitialColorMin = new Vector3(192.0f, 62.0f, 0.0f);
            ParticleProperties.InitialColorMax = new Vector3(192.0f, 62.0f, 0.0f);

            ParticleProperties.MidlifeColorMin = new Vector3(192.0f, 62.0f, 0.0f);
            ParticleProperties.MidlifeColorMax = new Vector3(192.0f, 62.0f, 0.0f);

            ParticleProperties.FinalColorMin = new Vector3(192.0f, 62.0f, 0.0f);
            ParticleProperties.FinalColorMax = new Vector3(192.0f, 62.0f, 0.0f);
            
            // Force Y from -150 to -75 is twice the ember range, so flames are pushed upward
            // harder.
            ParticleProperties.ExternalForceMin = new Vector2(0.0f, -150.0f);
            ParticleProperties.ExternalForceMax = new Vector2(0.0f, -75.0f);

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
			this.InitializeParticleUsingInitialProperties(particle);
		}

		private void RefreshUserObject(Particle particle)
		{
            global::SFML.Graphics.Sprite sprite = (global::SFML.Graphics.Sprite)particle.UserObject;
            
            sprite.Position = new global::SFML.Window.Vector2f(particle.Position.X, particle.Position.Y);

            // Color floats are truncated to bytes and alpha is rescaled from 0–1 to 0–255.
            sprite.Color = new global::SFML.Graphics.Color((byte)particle.Color.X, (byte)particle.Color.Y, (byte)particle.Color.Z, (byte)(particle.Alpha * 255.0f));
            
            sprite.Rotation = particle.Rotation;

            sprite.Scale = new global::SFML.Window.Vector2f(particle.Scale, particle.Scale);
		}
    }
}
