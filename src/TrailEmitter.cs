/*
 * Leaves particles where the emitter was when each one spawned. Particles are never moved, so they
 * mark out the emitter's path as its Position changes. Each one goes from red to yellow, grows,
 * and fades over 2 to 4 seconds, drawn additively. All particles share one cloud sprite, which
 * RefreshUserObject updates from each particle's state.
 */
using MParticles.MGObjects;
using MParticles.Renderers.SFML;
using SFML.Graphics;
using SFML.Window;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class TrailEmitter : AbstractEmitter
    {
        public TrailEmitter()
        {
            // There is no SetupInitialParticleProperties override; PointParticleInit hard-codes
            // every value.
            ParticleInitialization = PointParticleInit;
            OnEveryUpdate += PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp;
            OnEveryUpdate += PresetOperations.UpdateColorBasedOnLifetimeUsingLerp;
            // No position operation is registered, so particles stay at their spawn point.
            OnEveryUpdate += PresetOperations.UpdateScaleBasedOnLifetimeUsingLerp;
          

            OnRefreshUserObject += RefreshUserObject;

            var texture = new Texture("Assets\\Cloud001.png");
            var sprite = new Sprite(texture) { Origin = new Vector2f(texture.Size.X / 2, texture.Size.Y / 2) };
            OnParticleCreated += particle => particle.UserObject = sprite;
        }

        protected override void SetupInitialEmitterProperties()
        {
            base.SetupInitialEmitterProperties();
            EmitterProperties.ParticlesPerInterval = 350;
            EmitterProperties.MaxParticles = 2000;
            EmitterProperties.EmissionStyle = EmissionStyle.Continual;
            EmitterProperties.BlendMode = MBlendMode.Additive;
        }

        public void PointParticleInit(Particle particle)
        {
            // The base initializer must run first, because every line after it overwrites what it
            // set.
            InitializeParticleUsingInitialProperties(particle);
            particle.Lifetime = RandomNumber.Between(2f, 4f);
            particle.Alpha = particle.InitialAlpha = 1f;
            particle.MidlifeAlpha = .25f;
            particle.FinalAlpha = 0f;
            // Copies the emitter position at the moment of spawn.
            particle.Position = EmitterProperties.Position;
            particle.InitialScale = particle.Scale = 0.05f;
            particle.FinalScale = 0.75f;
            // Red up to midlife, then a blend toward yellow (255, 255, 0).
            particle.InitialColor = particle.MidlifeColor = particle.Color = new Vector3(255f, 0f, 0f);
            particle.FinalColor = new Vector3(255f, 255f, 0f);
            particle.Velocity = Vector2.Zero;
            particle.Acceleration = Vector2.Zero;
        }

        private void RefreshUserObject(Particle particle)
        {
            // Same mapping as the other emitters. For example, midlife alpha 0.25 gives 63.
            var sprite = (Sprite) particle.UserObject;
            sprite.Position = new Vector2f(particle.Position.X, particle.Position.Y);
            sprite.Color = new Color((byte) particle.Color.X, (byte) particle.Color.Y, (byte) particle.Color.Z,
                (byte) (particle.Alpha*255f));
            sprite.Rotation = particle.Rotation;
            sprite.Scale = new Vector2f(particle.Scale, particle.Scale);
        }
    }
}
