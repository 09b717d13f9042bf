/*
 * Emits one burst of petals that grow from tiny to full size, shift from green through white to
 * magenta and fade out at the end. Each petal starts at a random angle and is anchored at its
 * base. The constructor wires lifetime interpolation of alpha, scale and color plus a movement
 * step that uses rotation and velocity, and gives each particle the single shared Sprite.
 * BloomParticleInit applies the ranges from SetupInitialParticleProperties and then overrides the
 * rotation. RefreshUserObject copies each petal's state onto the Sprite.
 */
using System;
using MParticles.MGObjects;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class FlowerBloomEmitter : AbstractEmitter
    {
        public FlowerBloomEmitter()
			: base()
		{
            this.ParticleInitialization = BloomParticleInit;

            this.OnEveryUpdate += PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp;
            this.OnEveryUpdate += PresetOperations.UpdateScaleBasedOnLifetimeUsingLerp;
            this.OnEveryUpdate += PresetOperations.UpdateColorBasedOnLifetimeUsingLerp;
            // No rotational-velocity operation is registered, and no rotational velocity range is
            // set below.
            this.OnEveryUpdate += PresetOperations.UpdatePositionBasedOnRotationAndVelocity;

            this.OnRefreshUserObject += RefreshUserObject;

            // Doing it this way so that to make a static copy of the sprite that we will use for every particle.
            global::SFML.Graphics.Texture texture = new global::SFML.Graphics.Texture("Assets\\flower_petal.png");
            global::SFML.Graphics.Sprite sprite = new global::SFML.Graphics.Sprite(texture);
            // The origin is the bottom center, half the width and the full height, so each petal
            // rotates and scales about its base rather than its middle.
            sprite.Origin = new global::SFML.Window.Vector2f(texture.Size.X / 2, texture.Size.Y);

            // Every petal draws through this one Sprite.
            this.OnParticleCreated += (particle) =>
            {
                particle.UserObject = sprite;

            };
		}

		protected override void SetupInitialEmitterProperties()
		{
			base.SetupInitialEmitterProperties();

            this.EmitterProperties.ParticlesPerInterval = 200;
            this.EmitterProperties.MaxParticles = 2000;
			// Unlike the other emitters, this one sets its emission rate explicitly, to one
			// second.
			this.EmitterProperties.EmissionRate = TimeSpan.FromSeconds(1.0f);
			this.EmitterProperties.EmissionStyle = EmissionStyle.ONE_SHOT_ONLY_IF_NO_PARTICLES_EXIST;
		}

		protected override void SetupInitialParticleProperties()
		{
			this.ParticleProperties.LifetimeMin = 2.0f;
			this.ParticleProperties.LifetimeMax = 4.0f;

			// Alpha stays at 1 until midlife and only then drops to 0.
			this.ParticleProperties.InitialAlphaMin = 1.0f;
			this.ParticleProperties.InitialAlphaMax = 1.0f;

			this.ParticleProperties.MidlifeAlphaMin = 1.0f;
			this.ParticleProperties.MidlifeAlphaMax = 1.0f;

			this.ParticleProperties.FinalAlphaMin = 0.0f;
			this.ParticleProperties.FinalAlphaMax = 0.0f;

			// Scale grows from 0.03–0.05 to 1.0–1.5, between 20 times (0.05 to 1.0) and 50 times
			// (0.03 to 1.5) over 2 to 4 seconds.
			this.ParticleProperties.InitialScaleMin = 0.03f;
			this.ParticleProperties.InitialScaleMax = 0.05f;

			this.ParticleProperties.FinalScaleMin = 1.0f;
			this.ParticleProperties.FinalScaleMax = 1.5f;

			// Color runs from (0, 128, 0) at birth to white at midlife to (255, 0, 255) at death.
			this.ParticleProperties.InitialColorMin = new Vector3(0.0f, 128.0f, 0.0f);
			this.ParticleProperties.InitialColorMax = new Vector3(0.0f, 128.0f, 0.0f);

			this.ParticleProperties.MidlifeColorMin = new Vector3(255.0f, 255.0f, 255.0f);
			this.ParticleProperties.MidlifeColorMax = new Vector3(255.0f, 255.0f, 255.0f);

			this.ParticleProperties.FinalColorMin = new Vector3(255.0f, 0.0f, 255.0f);
			this.ParticleProperties.FinalColorMax = new Vector3(255.0f, 0.0f, 255.0f);

			// Velocity components each span -30 to 30.
			this.ParticleProperties.VelocityMin = new Vector2(-30.0f, -30.0f);
			this.ParticleProperties.VelocityMax = new Vector2(30.0f, 30.0f);

			this.ParticleProperties.PositionOffsetFromEmitterPosition = true;
			this.ParticleProperties.InterpolateMinMaxAcceleration = false;
			this.ParticleProperties.InterpolateMinMaxExternalForce = false;
			this.ParticleProperties.InterpolateMinMaxFinalColor = false;
			this.ParticleProperties.InterpolateMinMaxInitialColor = false;
			this.ParticleProperties.InterpolateMinMaxMidColor = false;
			this.ParticleProperties.InterpolateMinMaxPosition = false;
			this.ParticleProperties.InterpolateMinMaxVelocity = false;
		}

		public void BloomParticleInit(Particle particle)
		{
			this.InitializeParticleUsingInitialProperties(particle);
			// This runs after the generic initializer, so the random angle between 0 and 360 is
			// the one that stays.
			particle.Rotation = this.RandomNumber.Between(0.0f, 360.0f);
		}

		private void RefreshUserObject(Particle particle)
		{
            global::SFML.Graphics.Sprite sprite = (global::SFML.Graphics.Sprite)particle.UserObject;
            
            sprite.Position = new global::SFML.Window.Vector2f(particle.Position.X, particle.Position.Y);

            sprite.Color = new global::SFML.Graphics.Color((byte)particle.Color.X, (byte)particle.Color.Y, (byte)particle.Color.Z, (byte)(particle.Alpha * 255.0f));
            
            // Rotation is in degrees, the unit SFML's Sprite.Rotation uses.
            sprite.Rotation = particle.Rotation;

            sprite.Scale = new global::SFML.Window.Vector2f(particle.Scale, particle.Scale);
		}
    }
}
