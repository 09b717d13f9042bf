/*
 * Drives AbstractEmitter, PresetOperations and SFMLParticleSystem with fixed elapsed times, then
 * checks counts and values against the emission schedule those times produce. TestEmitter sets
 * only the emission style, batch size, cap and a fixed lifetime. It uses the default 1 s interval
 * unless a test changes it, and OnEveryUpdate stays empty unless a test adds to it. Each test
 * builds its own emitter or particle, so the tests share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MParticles.MGObjects;
using MParticles.Renderers.SFML;
using SFML.Graphics;
using SFML.Window;
using Xunit;

namespace MParticles.Tests
{
    public class EngineTests
    {
        private class TestEmitter : AbstractEmitter
        {
            public TestEmitter(EmissionStyle style, int perInterval, int maxParticles, float lifetime)
            {
                // Needed because Emit calls ParticleInitialization without a null check. Equal Min
                // and Max fix every particle's Lifetime.
                ParticleInitialization = InitializeParticleUsingInitialProperties;
                EmitterProperties.EmissionStyle = style;
                EmitterProperties.ParticlesPerInterval = perInterval;
                EmitterProperties.MaxParticles = maxParticles;
                ParticleProperties.LifetimeMin = ParticleProperties.LifetimeMax = lifetime;
            }
        }

        [Fact]
        public void ContinualSpreadsEachIntervalsParticlesEvenlyUpToTheCap()
        {
            var emitter = new TestEmitter(EmissionStyle.Continual, 10, 1000, 10);
            // Steps fall every 0.1 s from 0, so 0.25 s covers those at 0, 0.1 and 0.2. The 0.95 s
            // reached below covers ten, at 0 through 0.9.
            emitter.Update(0.25f);
            Assert.Equal(3, emitter.Particles.Count);
            emitter.Update(0.25f);
            emitter.Update(0.25f);
            emitter.Update(0.2f);
            Assert.Equal(10, emitter.Particles.Count);

            emitter.EmitterProperties.MaxParticles = 12;
            // Lifetimes of 10 s keep all ten alive, and the ten steps due in this second stop at
            // the new cap of 12.
            emitter.Update(1f);
            Assert.Equal(12, emitter.Particles.Count);
        }

        [Fact]
        public void AllTogetherReleasesTheWholeIntervalAtOnceUpToTheCap()
        {
            var emitter = new TestEmitter(EmissionStyle.AllTogether, 10, 25, 10);
            // The first batch of 10 comes at once and the next is due at 1 s. So a total of 0.51 s
            // adds none, 1.01 s adds ten, and 2.01 s adds ten more that the cap of 25 cuts to
            // five.
            emitter.Update(0.01f);
            Assert.Equal(10, emitter.Particles.Count);
            emitter.Update(0.5f);
            Assert.Equal(10, emitter.Particles.Count);
            emitter.Update(0.5f);
            Assert.Equal(20, emitter.Particles.Count);
            emitter.Update(1f);
            Assert.Equal(25, emitter.Particles.Count);
        }

        [Fact]
        public void OneShotWaitsUntilNoParticleIsAlive()
        {
            var emitter = new TestEmitter(EmissionStyle.ONE_SHOT_ONLY_IF_NO_PARTICLES_EXIST, 10, 1000, 1.5f);
            emitter.EmitterProperties.EmissionRate = TimeSpan.FromSeconds(0.5);
            // With a 0.5 s interval and 1.5 s lifetime, ten are emitted now and the countdown sits
            // at 0.49. The Update of 1 s owes a step, but ten are alive, so nothing changes. At
            // 1.51 s the first ten are removed and ten new ones fill the empty list.
            emitter.Update(0.01f);
            var first = emitter.Particles.ToList();
            emitter.Update(1f);
            Assert.Equal(first, emitter.Particles);

            emitter.Update(0.5f);
            Assert.Equal(10, emitter.Particles.Count);
            Assert.Empty(emitter.Particles.Intersect(first));
        }

        [Fact]
        public void AParticlePastItsLifetimeIsRemovedBeforeAnyUpdateReadsIt()
        {
            var emitter = new TestEmitter(EmissionStyle.AllTogether, 5, 1000, 1);
            emitter.ParticleProperties.InitialAlphaMin = emitter.ParticleProperties.InitialAlphaMax = 1;
            emitter.OnEveryUpdate += PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp;
            // Fails if Update hands OnEveryUpdate a particle that has reached its Lifetime.
            emitter.OnEveryUpdate += (particle, seconds) => Assert.True(particle.Age < particle.Lifetime);
            emitter.Update(0.01f);
            var first = emitter.Particles.ToList();
            // Ages go to 0.7 and then to about 1, so the third Update removes the first five. The
            // step due at 1 s, owed by 0.01 s, adds five new ones.
            emitter.Update(0.7f);
            emitter.Update(0.3f);

            Assert.Empty(emitter.Particles.Intersect(first));
            Assert.All(first, p => Assert.True(p.Alpha >= 0));
        }

        [Fact]
        public void AParticleWithTheBaseRangesLivesNoTime()
        {
            var emitter = new TestEmitter(EmissionStyle.AllTogether, 5, 1000, 0);
            // The five emitted here have Lifetime 0, so the next Update removes them.
            emitter.Update(0.01f);
            emitter.Update(0.01f);
            Assert.All(emitter.Particles, p => Assert.Equal(0f, p.Age));
        }

        [Fact]
        public void InitialValuesInterpolateAlongTheRangeOrPickEachComponentOnItsOwn()
        {
            var emitter = new TestEmitter(EmissionStyle.AllTogether, 200, 1000, 10);
            var properties = emitter.ParticleProperties;
            // Offset and interpolation together give X = 1000 + 10t and Y = 2000 + 20t from one t,
            // so Y is exactly twice X. Velocity is not interpolated, so among 200 particles some
            // break that ratio.
            emitter.EmitterProperties.Position = new Vector2(1000, 2000);
            properties.PositionOffsetFromEmitterPosition = true;
            properties.InterpolateMinMaxPosition = true;
            properties.PositionMin = new Vector2(0, 0);
            properties.PositionMax = new Vector2(10, 20);
            properties.VelocityMin = new Vector2(0, 0);
            properties.VelocityMax = new Vector2(10, 20);
            properties.InitialColorMin = new Vector3(0, 0, 0);
            properties.InitialColorMax = new Vector3(100, 100, 100);
            properties.InterpolateMinMaxInitialColor = true;
            properties.MidlifeColorMin = new Vector3(0, 0, 0);
            properties.MidlifeColorMax = new Vector3(100, 100, 100);
            properties.FinalScaleMin = 0.3f;
            // A Min above Max still yields values between the two.
            properties.FinalScaleMax = 0.15f;
            emitter.Update(0.01f);

            Assert.All(emitter.Particles, p =>
            {
                Assert.InRange(p.Position.X, 1000f, 1010f);
                Assert.Equal(p.Position.X * 2, p.Position.Y, 0.01);
                Assert.True(p.InitialColor.X == p.InitialColor.Y && p.InitialColor.Y == p.InitialColor.Z);
                Assert.Equal(p.InitialColor, p.Color);
                Assert.InRange(p.FinalScale, 0.15f, 0.3f);
            });
            Assert.Contains(emitter.Particles, p => Math.Abs(p.Velocity.X * 2 - p.Velocity.Y) > 1);
            Assert.Contains(emitter.Particles, p => p.MidlifeColor.X != p.MidlifeColor.Y);

            properties.PositionOffsetFromEmitterPosition = false;
            // With the offset off, the batch due at 1 s lands within the bare 0..10 by 0..20
            // range, while the first 200, which live 10 s, stay.
            emitter.Update(1f);
            Assert.Contains(emitter.Particles, p => p.Position.X <= 10 && p.Position.Y <= 20);
        }

        [Fact]
        public void LerpsGoThroughMidlifeAtHalfLife()
        {
            var particle = new Particle
            {
                Lifetime = 2, InitialAlpha = 0, MidlifeAlpha = 1, FinalAlpha = 0.5f, InitialScale = 1, FinalScale = 3,
                InitialColor = new Vector3(0, 100, 200), MidlifeColor = new Vector3(100, 100, 100), FinalColor = new Vector3(200, 0, 0)
            };
            // Age 0.5 of 2 is a quarter of life, halfway to midlife, so colour (0,100,200) to
            // (100,100,100) at 0.5 gives (50,100,150).
            particle.Age = 0.5f;
            PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp(particle, 0);
            PresetOperations.UpdateColorBasedOnLifetimeUsingLerp(particle, 0);
            PresetOperations.UpdateScaleBasedOnLifetimeUsingLerp(particle, 0);
            Assert.Equal(0.5f, particle.Alpha);
            Assert.Equal(new Vector3(50, 100, 150), particle.Color);
            Assert.Equal(1.5f, particle.Scale);

            // Three quarters of life is halfway from midlife to final: alpha 1 to 0.5 gives 0.75,
            // and colour to (200,0,0) gives (150,50,50).
            particle.Age = 1.5f;
            PresetOperations.UpdateAlphaBasedOnLifetimeUsingLerp(particle, 0);
            PresetOperations.UpdateColorBasedOnLifetimeUsingLerp(particle, 0);
            Assert.Equal(0.75f, particle.Alpha);
            Assert.Equal(new Vector3(150, 50, 50), particle.Color);
        }

        [Fact]
        public void MovementOperationsStepByTheElapsedSeconds()
        {
            var particle = new Particle { Rotation = 90, Velocity = new Vector2(3, 4) };
            // Speed is 5, the length of (3,4), so 90 degrees for 2 s steps (0,10). X is only near
            // 0 because the cosine is computed in floating point.
            PresetOperations.UpdatePositionBasedOnRotationAndVelocity(particle, 2);
            Assert.Equal(0, particle.Position.X, 0.001);
            Assert.Equal(10, particle.Position.Y, 0.001);

            particle = new Particle { Velocity = new Vector2(0, -10), ExternalForce = new Vector2(2, 4) };
            PresetOperations.UpdatePositionAndVelocityBasedOnExternalForce(particle, 1);
            Assert.Equal(new Vector2(2, -6), particle.Velocity);
            Assert.Equal(new Vector2(2, -6), particle.Position);
            // Half a second at velocity (2,-6) adds (1,-3).
            PresetOperations.UpdatePositionBasedOnVelocity(particle, 0.5f);
            Assert.Equal(new Vector2(3, -9), particle.Position);

            particle = new Particle { RotationalVelocity = 10, RotationalAcceleration = 20 };
            // Velocity first reaches 30, then that new velocity moves Rotation by 30; half a
            // second more adds 15.
            PresetOperations.UpdateRotationAndRotationVelocityBasedOnRotationAcceleration(particle, 1);
            Assert.Equal(30, particle.RotationalVelocity);
            Assert.Equal(30, particle.Rotation);
            PresetOperations.UpdateRotationBasedOnRotationVelocity(particle, 0.5f);
            Assert.Equal(45, particle.Rotation);
        }

        [Fact]
        public void ASystemUpdatesEveryEmitterAndDrawsThemInTheOrderAdded()
        {
            var system = new SFMLParticleSystem();
            var refreshed = new List<string>();
            // Calls reach native CSFML through the stubs, so this test needs those native
            // libraries.
            var texture = new Texture("Assets\\1x1.png");
            foreach (string name in new[] { "b", "a", "c" })
            {
                var emitter = new TestEmitter(EmissionStyle.AllTogether, 2, 10, 1);
                emitter.OnParticleCreated += particle => particle.UserObject = new Sprite(texture);
                emitter.OnRefreshUserObject += particle => refreshed.Add(name);
                system.Emitters.Add(name, emitter);
            }
            // OrderedDictionary rejects a duplicate key with ArgumentException.
            Assert.Throws<ArgumentException>(() => system.Emitters.Add("a", new TestEmitter(EmissionStyle.AllTogether, 1, 1, 1)));

            system.Update(0.1f);
            system.Draw(new RenderWindow(new VideoMode(100, 100), "test"));
            // Two particles per emitter are refreshed in insertion order b, a, c rather than in
            // key order.
            Assert.Equal(new[] { "b", "b", "a", "a", "c", "c" }, refreshed);
        }
    }
}
