/*
 * Emits a few small orange sparks that an upward per-particle external force drives and that are
 * drawn with additive blending. The constructor registers the lifetime interpolations, rotation
 * and force-driven movement, and hands every particle one shared Sprite. The two Setup overrides
 * supply the batch size, blend mode and ranges that LineParticleInit applies through
 * InitializeParticleUsingInitialProperties. RefreshUserObject writes each particle's position,
 * color, alpha, rotation and scale onto the shared Sprite, overwriting whatever the previous
 * particle left there.
 */
using MParticles.MGObjects;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class EmberEmitter : AbstractEmitter
    {
        public EmberEmitter()
			: base()
		{
            this.ParticleInitialization = LineParticleInit;

            this.OnEveryUpdate += PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp;
            this.OnEveryUpdate += PresetOperations.UpdateScaleBasedOnLifetimeUsingLerp;
            this.OnEveryUpdate += PresetOperations.UpdateColorBasedOnLifetimeUsingLerp;
            this.OnEveryUpdate += PresetOperations.UpdateRotationBasedOnRotationVelocity;
            // Movement is driven by the external force; no velocity range is set in
            // SetupInitialParticleProperties.
            this.OnEveryUpdate += PresetOperations.UpdatePositionAndVelocityBasedOnExternalForce;

            this.OnRefreshUserObject += RefreshUserObject;

            // Doing it this way so that to make a static copy of the sprite that we will use for every particle.
            global::SFML.Graphics.Texture texture = new global::SFML.Graphics.Texture("Assets\\Particle005.png");
            global::SFML.Graphics.Sprite sprite = new global::SFML.Graphics.Sprite(texture);
            // Integer-halved texture size puts the origin at the center, so sparks spin about
            // their middle.
            sprite.Origin = new global::SFML.Window.Vector2f(texture.Size.X / 2, texture.Size.Y / 2);

            this.OnParticleCreated += (particle) =>
            {
                // All sparks share this one Sprite, so RefreshUserObject has to set every drawn
                // field each time or the previous spark's values would show.
                particle.UserObject = sprite;

            };
		}

		protected override void SetupInitialEmitterProperties()
		{
			base.SetupInitialEmitterProperties();

            // Only five sparks per batch, against 100 flames from the fire emitter.
            EmitterProperties.ParticlesPerInterval = 5;
			EmitterProperties.MaxParticles = 2000;
			EmitterProperties.EmissionStyle = EmissionStyle.ONE_SHOT_ONLY_IF_NO_PARTICLES_EXIST;
			// With additive blending, sprite colors add to what is already drawn, so overlapping
			// sparks brighten.
			EmitterProperties.BlendMode = MBlendMode.Additive;
		}

        

        protected override void SetupInitialParticleProperties()
        {
            ParticleProperties.LifetimeMin = 2.5f;
            ParticleProperties.LifetimeMax = 3.15f;

            ParticleProperties.InitialAlphaMin = 0.00f;
            ParticleProperties.InitialAlphaMax = 0.00f;

            // Alpha rises from 0 to full at midlife and falls back to 0 over a 2.5 to 3.15 second
            // life.
            ParticleProperties.MidlifeAlphaMin = 1.00f;
            ParticleProperties.MidlifeAlphaMax = 1.00f;

            ParticleProperties.FinalAlphaMin = 0.00f;
            ParticleProperties.FinalAlphaMax = 0.00f;

            // Scale stays within 0.04 to 0.06 at both ends of the lifetime.
            ParticleProperties.InitialScaleMin = 0.04f;
            ParticleProperties.InitialScaleMax = 0.06f;

            ParticleProperties.FinalScaleMin = 0.04f;
            ParticleProperties.FinalScaleMax = 0.06f;
            
            ParticleProperties.RotationalVelocityMin = -100.0f;
            ParticleProperties.RotationalVelocityMax = 100.0f;
            
            // The Y range is zero, so sparks start on a 100-unit horizontal line centered on the
            // emitter.
            ParticleProperties.PositionMin = new Vector2(-50.0f, 0.0f);
            ParticleProperties.PositionMax = new Vector2(50.0f, 0.0f);
            
            // Color (192, 62, 0) is identical at all three stages.
            ParticleProperties.InitialColorMin = new Vector3(192.0f, 62.0f, 0.0f);
            ParticleProperties.InitialColorMax = new Vector3(192.0f, 62.0f, 0.0f);

            ParticleProperties.MidlifeColorMin = new Vector3(192.0f, 62.0f, 0.0f);
            ParticleProperties.MidlifeColorMax = new Vector3(192.0f, 62.0f, 0.0f);

            ParticleProperties.FinalColorMin = new Vector3(192.0f, 62.0f, 0.0f);
            ParticleProperties.FinalColorMax = new Vector3(192.0f, 62.0f, 0.0f);
            
            // Force Y between -75 and -50 points up on screen, where Y grows downward.
            ParticleProperties.ExternalForceMin = new Vector2(0.0f, -75.0f);
            ParticleProperties.ExternalForceMax = new Vector2(0.0f, -50.0f);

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

            // At midlife alpha 1.0 the sprite gets (192, 62, 0, 255); the whole-number color
            // floats convert without loss.
            sprite.Color = new global::SFML.Graphics.Color((byte)particle.Color.X, (byte)particle.Color.Y, (byte)particle.Color.Z, (byte)(particle.Alpha * 255.0f));
            
            sprite.Rotation = particle.Rotation;

            sprite.Scale = new global::SFML.Window.Vector2f(particle.Scale, particle.Scale);
		}
    }
}
