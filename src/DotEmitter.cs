/*
 * Emits one batch of small white particles that all sit exactly on the emitter and fade out over
 * one second. The constructor registers only the alpha update and gives each particle the single
 * shared Sprite. RefreshUserObject loads that Sprite with one particle's state at a time.
 * PointParticleInit ignores random ranges and sets every particle to the same hard-coded values.
 */
using MParticles.MGObjects;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class DotEmitter : AbstractEmitter
    {
        public DotEmitter()
			: base()
		{
            this.ParticleInitialization = PointParticleInit;
            // No other update operation is registered, so scale, color and position keep what
            // PointParticleInit set.
            this.OnEveryUpdate += PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp;

            this.OnRefreshUserObject += RefreshUserObject;

            // Doing it this way so that to make a static copy of the sprite that we will use for every particle.
            global::SFML.Graphics.Texture texture = new global::SFML.Graphics.Texture("Assets\\Smoke.png");
            global::SFML.Graphics.Sprite sprite = new global::SFML.Graphics.Sprite(texture);
            sprite.Origin = new global::SFML.Window.Vector2f(texture.Size.X / 2, texture.Size.Y / 2);
            this.OnParticleCreated += (particle) =>
            {
                particle.UserObject = sprite;

            };
		}

		protected override void SetupInitialEmitterProperties()
		{
			base.SetupInitialEmitterProperties();

			EmitterProperties.ParticlesPerInterval = 200;
			EmitterProperties.MaxParticles = 2000;
			EmitterProperties.EmissionStyle = EmissionStyle.ONE_SHOT_ONLY_IF_NO_PARTICLES_EXIST;
		}


        public void PointParticleInit(Particle particle)
		{
			// The generic initializer runs first; each assignment below overwrites what it
			// produced, so reversing the order would lose these fixed values.
			this.InitializeParticleUsingInitialProperties(particle);

			particle.Lifetime = 1.0f;
			particle.Alpha = particle.InitialAlpha = 1.0f;
			particle.MidlifeAlpha = 0.5f;
			particle.FinalAlpha = 0.0f;
			// The emitter's own position is used with no spread, so all 200 particles of a batch
			// overlap at one point.
			particle.Position = this.EmitterProperties.Position;
			particle.Scale = 0.08f;
			particle.Color = new Vector3(255.0f, 255.0f, 255.0f);
			particle.Velocity = Vector2.Zero;
			particle.Acceleration = Vector2.Zero;
		}

		private void RefreshUserObject(Particle particle)
		{
            global::SFML.Graphics.Sprite sprite = (global::SFML.Graphics.Sprite)particle.UserObject;
            
            sprite.Position = new global::SFML.Window.Vector2f(particle.Position.X, particle.Position.Y);

            // Alpha of 0.5 at midlife becomes 127.5, truncated to 127.
            sprite.Color = new global::SFML.Graphics.Color((byte)particle.Color.X, (byte)particle.Color.Y, (byte)particle.Color.Z, (byte)(particle.Alpha * 255.0f));
            
            sprite.Rotation = particle.Rotation;

            sprite.Scale = new global::SFML.Window.Vector2f(particle.Scale, particle.Scale);
		}
    }
}
