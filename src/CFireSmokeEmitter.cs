/*
 * Emits faint gray sprites that drift upward and grow as they fade in and back out, all drawn
 * through one shared Sprite. The constructor picks the particle initializer and registers five
 * per-update operations. It also hands every new particle the same Sprite.
 * SetupInitialEmitterProperties and SetupInitialParticleProperties supply the batch size and the
 * min/max ranges that LineParticleInit draws from. RefreshUserObject copies one particle's
 * position, color, alpha, rotation and scale onto the shared Sprite, so what the Sprite holds is
 * only ever the state of the last particle refreshed.
 */
using MParticles.MGObjects;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class CFireSmokeEmitter : AbstractEmitter
    {
        public CFireSmokeEmitter()
			: base()
		{
            // Initialization only applies the ranges set in SetupInitialParticleProperties; no
            // per-particle values are overridden afterwards.
            this.ParticleInitialization = LineParticleInit;

            // Alpha, scale and color are interpolated over the lifetime, then the particle turns
            // by its rotational velocity and moves by its velocity; unlike the fire and ember
            // emitters, no external-force step is registered here.
            this.OnEveryUpdate += PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp;
            this.OnEveryUpdate += PresetOperations.UpdateScaleBasedOnLifetimeUsingLerp;
            this.OnEveryUpdate += PresetOperations.UpdateColorBasedOnLifetimeUsingLerp;
            this.OnEveryUpdate += PresetOperations.UpdateRotationBasedOnRotationVelocity;
            this.OnEveryUpdate += PresetOperations.UpdatePositionBasedOnVelocity;

            this.OnRefreshUserObject += RefreshUserObject;

            // Doing it this way so that to make a static copy of the sprite that we will use for every particle.
            global::SFML.Graphics.Texture texture = new global::SFML.Graphics.Texture("Assets\\Cloud001.png");
            global::SFML.Graphics.Sprite sprite = new global::SFML.Graphics.Sprite(texture);
            // The origin is the texture's center, so rotation and scaling pivot there and Position
            // marks the sprite's middle; Size is unsigned, so the halving is integer division and
            // a 129-pixel side gives 64.
            sprite.Origin = new global::SFML.Window.Vector2f(texture.Size.X / 2, texture.Size.Y / 2);

            // Every particle shares one Sprite object, so RefreshUserObject must set every drawn
            // field before each draw.
            this.OnParticleCreated += (particle) =>
            {
                // Each particle gets a reference to the one captured Sprite, not its own copy.
                particle.UserObject = sprite;

            };
		}

		protected override void SetupInitialEmitterProperties()
		{
			// Base defaults are applied first, so the three assignments below take precedence over
			// anything the base sets for the same properties.
			base.SetupInitialEmitterProperties();

            EmitterProperties.ParticlesPerInterval = 20;
			EmitterProperties.MaxParticles = 2000;
			EmitterProperties.EmissionStyle = EmissionStyle.ONE_SHOT_ONLY_IF_NO_PARTICLES_EXIST;
		}

        

        protected override void SetupInitialParticleProperties()
        {
            ParticleProperties.LifetimeMin = 3.5f;
            ParticleProperties.LifetimeMax = 5.0f;

            // Alpha is 0 at birth and at death and 0.025 to 0.075 at midlife, so each puff fades
            // in and out and peaks at only 19 of 255 once RefreshUserObject scales it (0.075 × 255
            // = 19.125, truncated to 19).
            ParticleProperties.InitialAlphaMin = 0.00f;
            ParticleProperties.InitialAlphaMax = 0.00f;

            ParticleProperties.MidlifeAlphaMin = 0.025f;
            ParticleProperties.MidlifeAlphaMax = 0.075f;

            ParticleProperties.FinalAlphaMin = 0.00f;
            ParticleProperties.FinalAlphaMax = 0.00f;

            ParticleProperties.InitialScaleMin = 0.8f;
            ParticleProperties.InitialScaleMax = 1.0f;

            // Scale grows from 0.8–1.0 at birth to 1.3–1.6 at death.
            ParticleProperties.FinalScaleMin = 1.3f;
            ParticleProperties.FinalScaleMax = 1.6f;

            ParticleProperties.RotationalVelocityMin = -100.0f;
            ParticleProperties.RotationalVelocityMax = 100.0f;
            
            // With PositionOffsetFromEmitterPosition set below, spawn points spread 100 units wide
            // and sit 10 to 20 units above the emitter, since negative Y is upward in SFML screen
            // coordinates.
            ParticleProperties.PositionMin = new Vector2(-50.0f, -20.0f);
            ParticleProperties.PositionMax = new Vector2(50.0f, -10.0f);
            
            // All three color stages are the same mid gray, so the color interpolation never
            // changes it.
            ParticleProperties.InitialColorMin = new Vector3(128.0f, 128.0f, 128.0f);
            ParticleProperties.InitialColorMax = new Vector3(128.0f, 128.0f, 128.0f);

            ParticleProperties.MidlifeColorMin = new Vector3(128.0f, 128.0f, 128.0f);
            ParticleProperties.MidlifeColorMax = new Vector3(128.0f, 128.0f, 128.0f);

            ParticleProperties.FinalColorMin = new Vector3(128.0f, 128.0f, 128.0f);
            ParticleProperties.FinalColorMax = new Vector3(128.0f, 128.0f, 128.0f);
            
            // X velocity is fixed at zero and Y lies between -100 and -50, so puffs rise straight
            // up.
            ParticleProperties.VelocityMin = new Vector2(0.0f, -100.0f);
            ParticleProperties.VelocityMax = new Vector2(0.0f, -50.0f);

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
            // The cast only succeeds because OnParticleCreated stored the shared Sprite in
            // UserObject.
            global::SFML.Graphics.Sprite sprite = (global::SFML.Graphics.Sprite)particle.UserObject;
            
            sprite.Position = new global::SFML.Window.Vector2f(particle.Position.X, particle.Position.Y);

            // Channels are floats on a 0–255 scale while alpha is 0–1, so alpha alone is
            // multiplied by 255; the byte casts drop the fraction, e.g. alpha 0.05 gives 12.75 and
            // then 12.
            sprite.Color = new global::SFML.Graphics.Color((byte)particle.Color.X, (byte)particle.Color.Y, (byte)particle.Color.Z, (byte)(particle.Alpha * 255.0f));
            
            sprite.Rotation = particle.Rotation;

            sprite.Scale = new global::SFML.Window.Vector2f(particle.Scale, particle.Scale);
		}
    }
}
