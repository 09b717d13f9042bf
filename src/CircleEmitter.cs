using System.Linq;

using SFML;
using MParticles;
using MParticles.MGObjects;
using MParticles.MMath;
using MParticles.Renderers.SFML;
using SFML.Graphics;
using SFML.Window;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects {
    /// <summary>
    /// Spawns particles on a circle of radius 100 around the emitter, drifting slowly while they
    /// fade, grow and change colour.
    /// </summary>
    public class CircleEmitter : AbstractEmitter {
        public CircleEmitter() {
            // Assigning callbacks to the callback properties, to be used when we initialize our particles later.
            ParticleInitialization = CircleParticleInit;

            // If we want to do anything particular on each update, add functions to the OnEveryUpdate callback here.
            OnEveryUpdate += PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp;
            // Each lerp step reads the particle's age, so scale runs from its initial value of
            // 0.3..0.4 to its final value of 0.5..0.75 over the lifetime.
            OnEveryUpdate += PresetOperations.UpdateScaleBasedOnLifetimeUsingLerp;
            OnEveryUpdate += PresetOperations.UpdateColorBasedOnLifetimeUsingLerp;
            // The particle moves by velocity only, with no force or rotation applied.
            OnEveryUpdate += PresetOperations.UpdatePositionBasedOnVelocity;
            // On particle initialization we would like to create its UserObject which can be a texture/sprite.
            OnRefreshUserObject += RefreshUserObject;

            Texture texture = new Texture("Assets\\rocket_triangle.png");
            Sprite sprite = new Sprite(texture);
            // Setting the origin to the texture centre makes position, rotation and scale act
            // around the middle of the sprite. Integer division drops half a pixel on odd sizes.
            sprite.Origin = new Vector2f(texture.Size.X / 2, texture.Size.Y / 2);
            OnParticleCreated += (particle) => { particle.UserObject = sprite; };
        }

        // Our specific properties.
        protected override void SetupInitialEmitterProperties() {
            base.SetupInitialEmitterProperties();
            // Each interval releases 150 particles at once.
            EmitterProperties.ParticlesPerInterval = 150;
            EmitterProperties.MaxParticles = 2000;
            EmitterProperties.EmissionStyle = EmissionStyle.AllTogether;
        }

        // By default this causes no particles to spawn. Fine for base, but not for our implementation. 
        protected override void SetupInitialParticleProperties() {
            // Lifetime is random from LifetimeMin to LifetimeMax, since LifetimeMin != LifetimeMax.
            ParticleProperties.LifetimeMin = 0.5f;
            ParticleProperties.LifetimeMax = 1;
            ParticleProperties.InitialAlphaMin = 1;
            ParticleProperties.InitialAlphaMax = 1;
            ParticleProperties.MidlifeAlphaMin = 1;
            ParticleProperties.MidlifeAlphaMax = 1;
            // Alpha holds at 1 through midlife and then fades to 0 by the time the particle dies.
            ParticleProperties.FinalAlphaMin = 0f;
            ParticleProperties.FinalAlphaMax = 0f;
            ParticleProperties.InitialScaleMin = 0.3f;
            ParticleProperties.InitialScaleMax = 0.4f;
            ParticleProperties.FinalScaleMin = 0.5f;
            ParticleProperties.FinalScaleMax = 0.75f;
            // Colour can be any value from black to white, chosen once at each life stage.
            ParticleProperties.InitialColorMin = new Vector3(0, 0, 0);
            ParticleProperties.InitialColorMax = new Vector3(255, 255, 255);
            ParticleProperties.MidlifeColorMin = new Vector3(0, 0, 0);
            ParticleProperties.MidlifeColorMax = new Vector3(255, 255, 255);
            ParticleProperties.FinalColorMin = new Vector3(0, 0, 0);
            ParticleProperties.FinalColorMax = new Vector3(255, 255, 255);
            // A small random drift of up to 12 on each axis keeps the ring shape visible.
            ParticleProperties.VelocityMin = new Vector2(-12, -12);
            ParticleProperties.VelocityMax = new Vector2(12, 12);
            ParticleProperties.PositionOffsetFromEmitterPosition = true;
            ParticleProperties.InterpolateMinMaxAcceleration = false;
            ParticleProperties.InterpolateMinMaxExternalForce = false;
            ParticleProperties.InterpolateMinMaxFinalColor = false;
            ParticleProperties.InterpolateMinMaxInitialColor = false;
            ParticleProperties.InterpolateMinMaxMidColor = false;
            ParticleProperties.InterpolateMinMaxPosition = false;
            ParticleProperties.InterpolateMinMaxVelocity = false;
        }

        // Our particle's initialization method, which should call the emitter's InitializeParticleUsingInitialProperties.
        public void CircleParticleInit(Particle particle) {
            InitializeParticleUsingInitialProperties(particle);
            // Position is overwritten after the base initialisation, so any
            // PositionMin/PositionMax values are ignored for this emitter.
            particle.Position = EmitterProperties.Position;
            // Random angle in degrees, radius 100; for example, an angle of 0 with the emitter at
            // (150,400) likely gives (250,400), depending on the angle convention used by
            // PointOnCircle.
            particle.Position += MathUtils.PointOnCircle(RandomNumber.Between(0, 360), 100);
        }

        private void RefreshUserObject(Particle particle) {
            Sprite sprite = (Sprite)particle.UserObject;
            sprite.Position = new Vector2f(particle.Position.X, particle.Position.Y);
            sprite.Color = new Color((byte)particle.Color.X, (byte)particle.Color.Y, (byte)particle.Color.Z, (byte)(particle.Alpha * 255));
            sprite.Rotation = particle.Rotation;
            sprite.Scale = new Vector2f(particle.Scale, particle.Scale);
        }
    }
}
