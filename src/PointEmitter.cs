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
    /// Emits a burst from a single point, with particles flying out in random directions while they
    /// spin at a steady rate.
    /// </summary>
    public class PointEmitter : AbstractEmitter {
        public PointEmitter() {
            // Assigning callbacks to the callback properties, to be used when we initialize our particles later.
            ParticleInitialization = PointParticleInit;

            // If we want to do anything particular on each update, add functions to the OnEveryUpdate callback here.
            // Will go from max to min as the particle gets older.
            OnEveryUpdate += PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp;
            // Will go from max to min as the particle gets older.
            OnEveryUpdate += PresetOperations.UpdateScaleBasedOnLifetimeUsingLerp;
            // Will go from max to min as the particle gets older.
            OnEveryUpdate += PresetOperations.UpdateColorBasedOnLifetimeUsingLerp;
            // Updates the particle's position so we see appropriate movement.
            OnEveryUpdate += PresetOperations.UpdateRotationBasedOnRotationVelocity;
            // Unlike LineEmitter, spin speed stays constant, because only rotational velocity is
            // applied.
            OnEveryUpdate += PresetOperations.UpdatePositionBasedOnVelocity;
            // On particle initialization we would like to create its UserObject which can be a texture/sprite.
            OnRefreshUserObject += RefreshUserObject;

            Texture texture = new Texture("Assets\\rocket_triangle.png");
            Sprite sprite = new Sprite(texture);
            // A centred origin keeps the burst symmetric around the emitter point.
            sprite.Origin = new Vector2f(texture.Size.X / 2, texture.Size.Y / 2);
            OnParticleCreated += (particle) => { particle.UserObject = sprite; };
        }

        // Our specific properties.
        protected override void SetupInitialEmitterProperties() {
            base.SetupInitialEmitterProperties();
            // Each interval releases all 150 particles at once, which gives the burst look.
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
            ParticleProperties.FinalAlphaMin = 0;
            ParticleProperties.FinalAlphaMax = 0;
            ParticleProperties.InitialScaleMin = 0.3f;
            ParticleProperties.InitialScaleMax = 0.4f;
            ParticleProperties.FinalScaleMin = 0.5f;
            ParticleProperties.FinalScaleMax = 0.75f;
            // Constant spin of up to 200 degrees per second in either direction.
            ParticleProperties.RotationalVelocityMin = -200;
            ParticleProperties.RotationalVelocityMax = 200;
            ParticleProperties.InitialColorMin = new Vector3(0, 0, 0);
            ParticleProperties.InitialColorMax = new Vector3(255, 255, 255);
            ParticleProperties.MidlifeColorMin = new Vector3(0, 0, 0);
            ParticleProperties.MidlifeColorMax = new Vector3(255, 255, 255);
            ParticleProperties.FinalColorMin = new Vector3(0, 0, 0);
            ParticleProperties.FinalColorMax = new Vector3(255, 255, 255);
            // Each axis is picked on its own, so particles spread within a square of velocities
            // rather than a disc; diagonal speeds reach about 141.
            ParticleProperties.VelocityMin = new Vector2(-100, -100);
            ParticleProperties.VelocityMax = new Vector2(100, 100);
            // No position range is set, so particles start at the emitter point itself.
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
        public void PointParticleInit(Particle particle) {
            InitializeParticleUsingInitialProperties(particle);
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
