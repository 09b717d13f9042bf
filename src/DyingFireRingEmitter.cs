/*
 * Sets up an orange, additively blended particle effect whose particles start on a ring of radius
 * 55 around the emitter, fade in and back out, and drift with a random velocity. The constructor
 * registers the per-update callbacks and the sprite refresh callback, and adds a creation callback
 * that hands every particle the same Sprite. The two Setup overrides supply the emitter and
 * particle ranges that InitializeParticleUsingInitialProperties reads. CircleParticleInit then
 * replaces the starting position and rotation, and RefreshUserObject copies a particle's state
 * onto the shared sprite.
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
    public class DyingFireRingEmitter : AbstractEmitter {
        public DyingFireRingEmitter() {
            // Assigning the callbacks to the callback properties, to be used when we initialize our particles.
            ParticleInitialization = CircleParticleInit;

            // If we want to do anything particular on each update, add functions to the OnEveryUpdate callback here.
            OnEveryUpdate += PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp;
            OnEveryUpdate += PresetOperations.UpdateScaleBasedOnLifetimeUsingLerp;
            OnEveryUpdate += PresetOperations.UpdateColorBasedOnLifetimeUsingLerp;
            OnEveryUpdate += PresetOperations.UpdatePositionBasedOnRotationAndVelocity;
            // On particle initialization we would like to create its UserObject which can be a texture/sprite.
            OnRefreshUserObject += RefreshUserObject;

            // One texture and one sprite are made per emitter, and the lambda captures that single
            // sprite. All particles therefore hold the same object, and RefreshUserObject rewrites
            // it for whichever particle it is called with.
            Texture texture = new Texture("Assets\\Cloud004.png");
            Sprite sprite = new Sprite(texture);
            sprite.Origin = new Vector2f(texture.Size.X / 2, texture.Size.Y / 2);
            OnParticleCreated += (particle) => { particle.UserObject = sprite; };
        }

        // Our specific properties.
        protected override void SetupInitialEmitterProperties() {
            base.SetupInitialEmitterProperties();
            EmitterProperties.ParticlesPerInterval = 150;
            EmitterProperties.MaxParticles = 2000;
            EmitterProperties.EmissionStyle = EmissionStyle.AllTogether;
            // Unlike the other preset emitters shown, this one switches the blend mode to
            // additive.
            EmitterProperties.BlendMode = MBlendMode.Additive;
        }

        // By default this causes no particles to spawn. Fine for base, but not for our implementation.
        protected override void SetupInitialParticleProperties() {
            // Lifetime is random from LifetimeMin to LifetimeMax, since LifetimeMin != LifetimeMax.
            ParticleProperties.LifetimeMin = 1;
            ParticleProperties.LifetimeMax = 2;
            // Each alpha min equals its max, so every particle has alpha 0 at birth, 0.15 at
            // midlife and 0 at death. RefreshUserObject turns 0.15 into a sprite alpha byte of 38,
            // since 0.15 * 255 = 38.25 and the cast truncates it.
            ParticleProperties.InitialAlphaMin = 0;
            ParticleProperties.InitialAlphaMax = 0;
            ParticleProperties.MidlifeAlphaMin = .15f;
            ParticleProperties.MidlifeAlphaMax = .15f;
            ParticleProperties.FinalAlphaMin = 0;
            ParticleProperties.FinalAlphaMax = 0;
            ParticleProperties.InitialScaleMin = 0.35f;
            ParticleProperties.InitialScaleMax = 0.45f;
            ParticleProperties.FinalScaleMin = 0.5f;
            ParticleProperties.FinalScaleMax = 0.75f;
            // Every color stage is the same fixed orange, so the color update has nothing to vary
            // over the lifetime.
            ParticleProperties.InitialColorMin = new Vector3(255, 128, 0);
            ParticleProperties.InitialColorMax = new Vector3(255, 128, 0);
            ParticleProperties.MidlifeColorMin = new Vector3(255, 128, 0);
            ParticleProperties.MidlifeColorMax = new Vector3(255, 128, 0);
            ParticleProperties.FinalColorMin = new Vector3(255, 128, 0);
            ParticleProperties.FinalColorMax = new Vector3(255, 128, 0);
            ParticleProperties.VelocityMin = new Vector2(-75, -75);
            ParticleProperties.VelocityMax = new Vector2(75, 75);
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
            // The base initialization runs first, and the lines after it overwrite the position
            // and rotation it set.
            InitializeParticleUsingInitialProperties(particle);
            particle.Position = EmitterProperties.Position;
            // The random angle is stored as the particle's rotation before being passed to
            // PointOnCircle. One value therefore decides both the sprite's facing and its spot on
            // the radius-55 ring.
            particle.Rotation = RandomNumber.Between(0, 360);
            particle.Position += MathUtils.PointOnCircle(particle.Rotation, 55);
        }

        private void RefreshUserObject(Particle particle) {
            Sprite sprite = (Sprite)particle.UserObject;
            sprite.Position = new Vector2f(particle.Position.X, particle.Position.Y);
            // Color components are cast straight to bytes, which fits because every configured
            // component lies in 0..255.
            sprite.Color = new Color((byte)particle.Color.X, (byte)particle.Color.Y, (byte)particle.Color.Z, (byte)(particle.Alpha * 255));
            sprite.Rotation = particle.Rotation;
            sprite.Scale = new Vector2f(particle.Scale, particle.Scale);
        }
    }
}
