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
    /// Emits white rain drops along a horizontal band centred on the emitter, pulled downward by a
    /// per-particle external force.
    /// </summary>
    public class RainEmitter : AbstractEmitter {
        public RainEmitter() {
            // Assigning callbacks to the callback properties, to be used when we initialize our particles later.
            ParticleInitialization = LineParticleInit;

            // If we want to do anything particular on each update, add functions to the OnEveryUpdate callback here.
            OnEveryUpdate += PresetOperations.UpdatePositionAndVelocityBasedOnExternalForce;

            // On particle initialization we would like to create its UserObject which can be a texture/sprite.
            OnRefreshUserObject += RefreshUserObject;

            // The texture path is relative to the working directory, so the program must be run
            // from the folder that holds Assets.
            Texture texture = new Texture("Assets\\rain_particle.png");
            Sprite sprite = new Sprite(texture);
            // Every particle gets this one Sprite instance, and RefreshUserObject rewrites its
            // position, colour and scale for each particle in turn.
            OnParticleCreated += (particle) => { particle.UserObject = sprite; };
        }

        // Our specific properties.
        protected override void SetupInitialEmitterProperties() {
            base.SetupInitialEmitterProperties();
            // With AllTogether emission, each interval releases all 50 drops at once, capped at
            // 2000 live particles.
            EmitterProperties.ParticlesPerInterval = 50;
            EmitterProperties.MaxParticles = 2000;
            EmitterProperties.EmissionStyle = EmissionStyle.AllTogether;
        }

        // By default this causes no particles to spawn. Fine for base, but not for our implementation. 
        protected override void SetupInitialParticleProperties() {
            // Lifetime is random from LifetimeMin to LifetimeMax, since LifetimeMin != LifetimeMax.
            ParticleProperties.LifetimeMin = 4;
            // Only position, velocity and external force are updated per frame, so the alpha,
            // scale and colour values here are the starting values only.
            ParticleProperties.LifetimeMax = 8;
            ParticleProperties.InitialAlphaMin = 0;
            ParticleProperties.InitialAlphaMax = 1;
            ParticleProperties.MidlifeAlphaMin = .5f;
            ParticleProperties.MidlifeAlphaMax = .5f;
            ParticleProperties.FinalAlphaMin = 0;
            ParticleProperties.FinalAlphaMax = 0;
            ParticleProperties.InitialScaleMin = 0.3f;
            ParticleProperties.InitialScaleMax = 0.5f;
            // With PositionOffsetFromEmitterPosition set, x spans -400..400 around the emitter, so
            // an emitter at x 400 covers screen x 0..800.
            ParticleProperties.PositionMin = new Vector2(-400, 0);
            ParticleProperties.PositionMax = new Vector2(400, 0);
            ParticleProperties.InitialColorMin = new Vector3(255, 255, 255);
            ParticleProperties.InitialColorMax = new Vector3(255, 255, 255);
            ParticleProperties.MidlifeColorMin = new Vector3(255, 255, 255);
            ParticleProperties.MidlifeColorMax = new Vector3(255, 255, 255);
            ParticleProperties.FinalColorMin = new Vector3(255, 255, 255);
            ParticleProperties.FinalColorMax = new Vector3(255, 255, 255);
            // Each axis is drawn separately, giving a slight sideways drift of at most 5 and a
            // falling speed of 20 to 100.
            ParticleProperties.VelocityMin = new Vector2(-5, 20);
            ParticleProperties.VelocityMax = new Vector2(5, 100);
            // The downward force of 350 to 400 is what makes drops speed up as they fall.
            ParticleProperties.ExternalForceMin = new Vector2(0, 350);
            ParticleProperties.ExternalForceMax = new Vector2(0, 400);
            ParticleProperties.PositionOffsetFromEmitterPosition = true;
            ParticleProperties.InterpolateMinMaxAcceleration = false;
            ParticleProperties.InterpolateMinMaxExternalForce = false;
            ParticleProperties.InterpolateMinMaxFinalColor = false;
            ParticleProperties.InterpolateMinMaxInitialColor = false;
            ParticleProperties.InterpolateMinMaxMidColor = false;
            // Only position is interpolated between its min and max, which puts each drop at one
            // random point on the line.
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
            // Alpha is stored as 0..1 and is scaled to a byte, so 0.5 gives 127; colour components
            // are expected to be 0..255 before the byte cast.
            sprite.Color = new Color((byte)particle.Color.X, (byte)particle.Color.Y, (byte)particle.Color.Z, (byte)(particle.Alpha * 255));
            sprite.Rotation = particle.Rotation;
            sprite.Scale = new Vector2f(particle.Scale, particle.Scale);
        }
    }
}
