/*
 * Spawns orange particles on a ring of radius 55 around the emitter position, each facing a random
 * angle that drives both its movement and its drawn rotation. The particles fade and grow over a
 * short life and are drawn with additive blending. The constructor wires the spawn routine and the
 * per-update operations. OnParticleCreated hands every particle the same Sprite, so
 * RefreshUserObject rewrites all four drawn fields of that one shared object each time it runs for
 * a particle.
 */
using MParticles.MGObjects;
using MParticles.MMath;
using MParticles.Renderers.SFML;
using SFML.Graphics;
using SFML.Window;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class FireRingEmitter : AbstractEmitter
    {
        public FireRingEmitter()
        {
            // CircleParticleInit replaces the plain initializer so that spawn positions lie on a
            // circle instead of using the property ranges.
            ParticleInitialization = CircleParticleInit;
            OnEveryUpdate += PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp;
            OnEveryUpdate += PresetOperations.UpdateScaleBasedOnLifetimeUsingLerp;
            OnEveryUpdate += PresetOperations.UpdateColorBasedOnLifetimeUsingLerp;
            // Movement uses the particle's Rotation and Velocity, which CircleParticleInit and the
            // base initializer set once at spawn.
            OnEveryUpdate += PresetOperations.UpdatePositionBasedOnRotationAndVelocity;

            OnRefreshUserObject += RefreshUserObject;

            var texture = new Texture("Assets\\Particle004.png");
            // Size is unsigned, so the halving is integer division; a 65-pixel-wide texture gets
            // origin x 32. A centred origin makes the sprite rotate and scale about its middle.
            var sprite = new Sprite(texture) {Origin = new Vector2f(texture.Size.X/2, texture.Size.Y/2)};
            // The lambda captures the single sprite built above, so every particle points at the
            // same Sprite instance.
            OnParticleCreated += particle => particle.UserObject = sprite;
        }

        protected override void SetupInitialEmitterProperties()
        {
            // The base defaults are applied first, so the four assignments below override them.
            base.SetupInitialEmitterProperties();
            // Up to 400 particles per interval, with no more than 2000 alive at once.
            EmitterProperties.ParticlesPerInterval = 400;
            EmitterProperties.MaxParticles = 2000;
            EmitterProperties.EmissionStyle = EmissionStyle.Continual;
            EmitterProperties.BlendMode = MBlendMode.Additive;
        }

        protected override void SetupInitialParticleProperties()
        {
            ParticleProperties.LifetimeMin = 0.5f;
            ParticleProperties.LifetimeMax = 1f;

            // Alpha is fixed at each stage because min equals max: 0.5 at spawn, 0.25 at midlife,
            // 0 at death.
            ParticleProperties.InitialAlphaMin = 0.5f;
            ParticleProperties.InitialAlphaMax = 0.5f;

            ParticleProperties.MidlifeAlphaMin = 0.25f;
            ParticleProperties.MidlifeAlphaMax = 0.25f;

            ParticleProperties.FinalAlphaMin = 0f;
            ParticleProperties.FinalAlphaMax = 0f;

            ParticleProperties.InitialScaleMin = 0.15f;
            ParticleProperties.InitialScaleMax = 0.2f;

            // Particles grow from 0.15–0.2 to 0.5–0.75 of the texture size.
            ParticleProperties.FinalScaleMin = 0.5f;
            ParticleProperties.FinalScaleMax = 0.75f;

            // All three colour stages are the same (255, 128, 0), so the colour update keeps the
            // particle at that orange.
            ParticleProperties.InitialColorMin = new Vector3(255f, 128f, 000f);
            ParticleProperties.InitialColorMax = new Vector3(255f, 128f, 000f);

            ParticleProperties.MidlifeColorMin = new Vector3(255f, 128f, 000f);
            ParticleProperties.MidlifeColorMax = new Vector3(255f, 128f, 000f);

            ParticleProperties.FinalColorMin = new Vector3(255f, 128f, 000f);
            ParticleProperties.FinalColorMax = new Vector3(255f, 128f, 000f);

            // Each axis is picked in the range -75 to 75; the velocity's length is the speed at
            // which a particle moves outward along its angle.
            ParticleProperties.VelocityMin = new Vector2(-75f, -75f);
            ParticleProperties.VelocityMax = new Vector2(75f, 75f);

            // CircleParticleInit overwrites Position after the base initializer runs, so the spawn
            // point comes from the ring maths below.
            ParticleProperties.PositionOffsetFromEmitterPosition = true;

            ParticleProperties.InterpolateMinMaxAcceleration = false;
            ParticleProperties.InterpolateMinMaxExternalForce = false;
            ParticleProperties.InterpolateMinMaxFinalColor = false;
            ParticleProperties.InterpolateMinMaxInitialColor = false;
            ParticleProperties.InterpolateMinMaxMidColor = false;
            ParticleProperties.InterpolateMinMaxPosition = false;
            ParticleProperties.InterpolateMinMaxVelocity = false;
        }

        public void CircleParticleInit(Particle particle)
        {
            InitializeParticleUsingInitialProperties(particle);
            // Position is reset to the emitter before the offset is added, so the offset never
            // builds on an earlier value.
            particle.Position = EmitterProperties.Position;
            // The angle is stored in Rotation, so the sprite is also drawn turned to match it.
            particle.Rotation = RandomNumber.Between(0f, 360f);
            particle.Position += MathUtils.PointOnCircle(particle.Rotation, 55);
        }

        /// <summary>
        /// Copies the particle's state onto its Sprite. Colour components are truncated to bytes,
        /// and alpha runs from 0 to 1, so it is scaled by 255: alpha 0.5 gives 127.5, which becomes
        /// 127.
        /// </summary>
        private void RefreshUserObject(Particle particle)
        {
            var sprite = (Sprite) particle.UserObject;
            sprite.Position = new Vector2f(particle.Position.X, particle.Position.Y);
            sprite.Color = new Color((byte) particle.Color.X, (byte) particle.Color.Y, (byte) particle.Color.Z, (byte)(particle.Alpha*255f));
            sprite.Rotation = particle.Rotation;
            sprite.Scale = new Vector2f(particle.Scale, particle.Scale);
        }
    }
}
