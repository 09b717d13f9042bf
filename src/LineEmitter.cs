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
    /// Emits spinning particles from a horizontal segment 200 wide that all rise straight up at
    /// speed 100.
    /// </summary>
    public class LineEmitter : AbstractEmitter {
        public LineEmitter() {
            // Assigning callbacks to the callback properties, to be used when we initialize our particles later.
            ParticleInitialization = LineParticleInit;

            /* If we want to do anything particular on each update, add functions to the OnEveryUpdate callback here. */
            // Will go from max to min as the particle gets older.
            OnEveryUpdate += PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp;
            // Will go from max to min as the particle gets older.
            OnEveryUpdate += PresetOperations.UpdateScaleBasedOnLifetimeUsingLerp;
            // Will go from max to min as the particle gets older.
            OnEveryUpdate += PresetOperations.UpdateColorBasedOnLifetimeUsingLerp;
            // Updates the particle's position so we see appropriate movement.
            OnEveryUpdate += PresetOperations.UpdateRotationAndRotationVelocityBasedOnRotationAcceleration;
            // Rotation is updated before position. Rotation has no effect on movement here,
            // because UpdatePositionBasedOnVelocity is used.
            OnEveryUpdate += PresetOperations.UpdatePositionBasedOnVelocity;
            // On particle initialization we would like to create its UserObject which can be a texture/sprite.
            OnRefreshUserObject += RefreshUserObject;

            Texture texture = new Texture("Assets\\rocket_triangle.png");
            Sprite sprite = new Sprite(texture);
            // A centred origin makes each particle spin in place instead of around its corner.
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
            ParticleProperties.LifetimeMin = 0.5f;
            // The lifetime range of 0.5 to 2 seconds, at a speed of 100, gives a rise of about 50
            // to 200 pixels.
            ParticleProperties.LifetimeMax = 2f;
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
            // Spin starts at up to ±100 and can speed up or reverse by up to ±1000 each second.
            ParticleProperties.RotationalVelocityMin = -100;
            ParticleProperties.RotationalVelocityMax = 100;
            ParticleProperties.RotationalAccelerationMin = -1000;
            ParticleProperties.RotationalAccelerationMax = 1000;
            // x spans -100..100 around the emitter, so with the emitter at x 500 the segment
            // covers x 400..600.
            ParticleProperties.PositionMin = new Vector2(-100, 0);
            ParticleProperties.PositionMax = new Vector2(100, 0);
            ParticleProperties.InitialColorMin = new Vector3(0, 0, 0);
            ParticleProperties.InitialColorMax = new Vector3(255, 255, 255);
            ParticleProperties.MidlifeColorMin = new Vector3(0, 0, 0);
            ParticleProperties.MidlifeColorMax = new Vector3(255, 255, 255);
            ParticleProperties.FinalColorMin = new Vector3(0, 0, 0);
            ParticleProperties.FinalColorMax = new Vector3(255, 255, 255);
            // Min equals max, so every particle moves at exactly (0,-100), which is upward in
            // screen coordinates.
            ParticleProperties.VelocityMin = new Vector2(0, -100);
            ParticleProperties.VelocityMax = new Vector2(0, -100);
            ParticleProperties.PositionOffsetFromEmitterPosition = true;
            ParticleProperties.InterpolateMinMaxAcceleration = false;
            ParticleProperties.InterpolateMinMaxExternalForce = false;
            ParticleProperties.InterpolateMinMaxFinalColor = false;
            ParticleProperties.InterpolateMinMaxInitialColor = false;
            ParticleProperties.InterpolateMinMaxMidColor = false;
            // Position is interpolated, so each particle starts at one random point on the
            // segment.
            ParticleProperties.InterpolateMinMaxPosition = true;
            ParticleProperties.InterpolateMinMaxVelocity = false;
        }

        // Our particle's initialization method, which should call the emitter's InitializeParticleUsingInitialProperties.
        public void LineParticleInit(Particle particle) {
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
