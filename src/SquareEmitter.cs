/*
 * Sets up a particle effect whose particles start on the outline of a 200 by 150 rectangle centred
 * on the emitter and then move under the registered position update. The constructor registers the
 * per-update callbacks and the sprite refresh callback, and gives every new particle one shared
 * Sprite. The Setup overrides provide the ranges that InitializeParticleUsingInitialProperties
 * reads. SquareParticleInit picks one of the four edges and a random point along it, and
 * RefreshUserObject copies the particle's position, color, alpha, rotation and scale onto the
 * sprite.
 */
using System.Linq;

using SFML;
using MParticles;
using MParticles.MGObjects;
using MParticles.MMath;
using MParticles.Renderers.SFML;
using SFML.Graphics;
using SFML.Window;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects {
    public class SquareEmitter : AbstractEmitter {
        public SquareEmitter() {
            // Assigning callbacks to the callback properties, to be used when we initialize our particles later.
            ParticleInitialization = SquareParticleInit;

            // If we want to do anything particular on each update, add functions to the OnEveryUpdate callback here.
            OnEveryUpdate += PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp;
            OnEveryUpdate += PresetOperations.UpdateScaleBasedOnLifetimeUsingLerp;
            OnEveryUpdate += PresetOperations.UpdateColorBasedOnLifetimeUsingLerp;
            OnEveryUpdate += PresetOperations.UpdatePositionBasedOnVelocity;
            // On particle initialization we would like to create its UserObject which can be a texture/sprite.
            OnRefreshUserObject += RefreshUserObject;

            // The lambda captures this single sprite, so every particle of the emitter refers to
            // the same object.
            Texture texture = new Texture("Assets\\rocket_triangle.png");
            Sprite sprite = new Sprite(texture);
            sprite.Origin = new Vector2f(texture.Size.X / 2, texture.Size.Y / 2);
            OnParticleCreated += (particle) => { particle.UserObject = sprite; };
        }

        // Our specific properties.
        protected override void SetupInitialEmitterProperties() {
            base.SetupInitialEmitterProperties();
            // At 250 particles per interval, this is the largest count among these presets, spread
            // over the four edges.
            EmitterProperties.ParticlesPerInterval = 250;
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
            // Position min and max are both zero, and SquareParticleInit overwrites the position
            // anyway, so the edge offset alone decides where a particle starts.
            ParticleProperties.PositionMin = new Vector2(0, 0);
            ParticleProperties.PositionMax = new Vector2(0, 0);
            ParticleProperties.InitialColorMin = new Vector3(0, 0, 0);
            ParticleProperties.InitialColorMax = new Vector3(255, 255, 255);
            ParticleProperties.MidlifeColorMin = new Vector3(0, 0, 0);
            ParticleProperties.MidlifeColorMax = new Vector3(255, 255, 255);
            ParticleProperties.FinalColorMin = new Vector3(0, 0, 0);
            ParticleProperties.FinalColorMax = new Vector3(255, 255, 255);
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
        public void SquareParticleInit(Particle particle) {
            InitializeParticleUsingInitialProperties(particle);
            // Start from the emitter position; the edge offset is added at the end.
            particle.Position = EmitterProperties.Position;
            float xPos = 0;
            float yPos = 0;
            // Each case pins one coordinate to an edge and draws the other along it: case 1 is x =
            // -100, case 2 is x = 100, case 3 is y = 75 and case 4 is y = -75. Any value outside
            // 1..4 leaves both offsets at 0, so the particle starts at the emitter's centre.
            switch (RandomNumber.Next(1,5)) {
                case 1: xPos = -100;
                    yPos = RandomNumber.Between(-75, 75);
                    break;
                case 2: xPos = 100;
                    yPos = RandomNumber.Between(-75, 75);
                    break;
                case 3: yPos = 75;
                    xPos = RandomNumber.Between(-100, 100);
                    break;
                case 4: yPos = -75;
                    xPos = RandomNumber.Between(-100, 100);
                    break;
            }
            // For example, with the emitter at (500, 400) in RandomParticleSystem, case 3 with
            // xPos 20 gives a start of (520, 475).
            particle.Position += new Vector2(xPos, yPos);
        }

        private void RefreshUserObject(Particle particle) {
            Sprite sprite = (Sprite)particle.UserObject;
            sprite.Position = new Vector2f(particle.Position.X, particle.Position.Y);
            // The alpha is scaled to a byte by truncation, so 1 becomes 255 and 0.5 becomes 127
            // (from 127.5).
            sprite.Color = new Color((byte)particle.Color.X, (byte)particle.Color.Y, (byte)particle.Color.Z, (byte)(particle.Alpha * 255));
            sprite.Rotation = particle.Rotation;
            sprite.Scale = new Vector2f(particle.Scale, particle.Scale);
        }
    }
}
