/*
 * Builds each preset particle system directly, advances it with fixed or chosen time steps, and
 * checks emitter names, particle counts, spawn positions, colours, alpha and motion against
 * expected values. Run steps a system in sixtieth-of-a-second frames, and Distance measures how
 * far a particle is from a point. Each test creates its own system, so no state passes between
 * tests. Particle lists are fetched once and asserted again after later updates, so the tests rely
 * on an emitter keeping the same list object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MParticles.MGObjects;
using MParticles.MMath;
using MParticles.Renderers.SFML;
using MParticles.SFML.TestBed.Preset_Particle_Effects;
using Xunit;

namespace MParticles.Tests
{
    /// <summary>Each preset system, built as the program builds it and updated frame by frame.</summary>
    public class PresetTests
    {
        /// <summary>
        /// One frame at 60 frames per second, about 0.0167 seconds.
        /// </summary>
        private const float Frame = 1f / 60;

        private static void Run(SFMLParticleSystem system, float seconds)
        {
            // Rounding keeps float division from losing a frame: 0.5 seconds gives 30 updates and
            // 1.1 seconds gives 66.
            for (int i = 0; i < Math.Round(seconds / Frame); i++)
                system.Update(Frame);
        }

        /// <summary>
        /// Euclidean distance from a particle position to (x, y), used for ring radii and distances
        /// from an emitter centre.
        /// </summary>
        private static float Distance(Vector2 a, float x, float y)
        {
            return (float)Math.Sqrt((a.X - x) * (a.X - x) + (a.Y - y) * (a.Y - y));
        }

        [Fact]
        public void CampFireLayersSmokeFireAndEmbersAtOneSpot()
        {
            var system = new CampFireParticleEffect();
            // One frame is enough to spawn the first burst that the counts below describe.
            system.Update(Frame);

            // Key order is asserted, so emitters must come back in the order the system adds them,
            // with names matched exactly.
            Assert.Equal(new[] { "CFireSmokee", "Fire", "Ember" }, system.Emitters.Keys);
            Assert.Equal(new[] { 20, 100, 5 }, system.Emitters.Values.Select(e => e.Particles.Count));
            Assert.Equal(new[] { MBlendMode.Alpha, MBlendMode.Additive, MBlendMode.Additive },
                system.Emitters.Values.Select(e => e.EmitterProperties.BlendMode));
            Assert.All(system.Emitters.Values.SelectMany(e => e.Particles), p =>
            {
                // The spawn area is x within 50 of 400 and y between 480 and 500.
                Assert.InRange(p.Position.X, 350f, 450f);
                Assert.InRange(p.Position.Y, 480f, 500f);
            });

            Run(system, 0.5f);
            // Flames and embers rise under their external force.
            Assert.All(system.Emitters["Fire"].Particles, p => Assert.True(p.Position.Y < 500f));
        }

        [Fact]
        public void DotFadesFromOneToHalfToZeroOverOneSecondThenAgain()
        {
            var system = new DotParticleSystem();
            var particles = system.Emitters["Dot"].Particles;
            // A 0.01 second update spawns all 200 dots while their alpha is still 1.
            system.Update(0.01f);
            Assert.Equal(200, particles.Count);
            Assert.All(particles, p => Assert.Equal(new Vector2(400, 300), p.Position));
            Assert.All(particles, p => Assert.Equal(1f, p.Alpha));

            // Each 0.25 second step must lower alpha by a quarter, which is a linear fade checked
            // to three decimals.
            foreach (float alpha in new[] { 0.75f, 0.5f, 0.25f })
            {
                system.Update(0.25f);
                Assert.All(particles, p => Assert.Equal(alpha, p.Alpha, 3));
            }

            // Copied, because particles is the emitter's list and is changed by later updates.
            var first = particles.ToList();
            system.Update(0.25f);
            Assert.Equal(200, particles.Count);
            // The fourth step ends the one-second life: none of the old dots remain, yet 200 new
            // ones are present after the same update.
            Assert.Empty(particles.Intersect(first));
            system.Update(0.5f);
            Assert.All(particles, p => Assert.Equal(0.5f, p.Alpha, 3));
        }

        [Fact]
        public void FlowerBloomPetalsMoveOutAlongTheirAngleAndBloomAgainOnlyWhenNoneIsLeft()
        {
            var system = new FlowerBloomParticleSystem();
            var particles = system.Emitters["Bloom"].Particles;
            system.Update(0.01f);
            Assert.Equal(200, particles.Count);
            // Colours are RGB components on a 0 to 255 scale, here (0, 128, 0).
            Assert.All(particles, p => Assert.Equal(new Vector3(0, 128, 0), p.Color));
            var firstBloom = particles.ToList();

            system.Update(1f);
            // After one second the list still holds exactly the first bloom in the same order, so
            // no new bloom has started while petals remain.
            Assert.Equal(firstBloom, particles);
            Assert.All(particles, p =>
            {
                // The expected position uses the petal's rotation as the direction and its
                // distance from (400, 300) as the radius, so a match shows each petal moved
                // straight out along its angle.
                float distance = Distance(p.Position, 400, 300);
                Vector2 along = MathUtils.PointOnCircle(p.Rotation, distance);
                Assert.Equal(400 + along.X, p.Position.X, 2);
                Assert.Equal(300 + along.Y, p.Position.Y, 2);
                Assert.True(p.Scale > p.InitialScale);
            });

            // Three more seconds remove the whole first bloom and a second bloom of 200 takes its
            // place.
            system.Update(3f);
            Assert.Equal(200, particles.Count);
            Assert.Empty(particles.Intersect(firstBloom));
        }

        [Fact]
        public void FountainShootsSpinningSquaresUpThatFallBack()
        {
            var system = new FountainParticleSystem();
            var particles = system.Emitters["Fountain"].Particles;
            system.Update(Frame);
            Assert.Equal(500, particles.Count);
            Assert.All(particles, p =>
            {
                Assert.Equal(new Vector2(400, 200), p.Position);
                Assert.Equal(5f, p.Scale);
                Assert.Equal(new Vector3(255, 0, 0), p.Color);
            });

            Run(system, 0.3f);
            // After 18 more frames every particle is above the nozzle, because screen y grows
            // downward.
            Assert.All(particles, p => Assert.True(p.Position.Y < 200f));
            // Spread check: more than 100 distinct x values among 500 particles.
            Assert.True(particles.Select(p => p.Position.X).Distinct().Count() > 100);
            Assert.True(particles.Count(p => p.Rotation != 0) > 400);

            // 66 more frames bring the total to about 1.42 seconds.
            Run(system, 1.1f);
            Assert.All(particles, p =>
            {
                // Below the nozzle and moving down, so every particle has turned back.
                Assert.True(p.Position.Y > 200f && p.Velocity.Y > 0);
                // Past midlife the colour goes from white toward blue.
                Assert.Equal(255f, p.Color.Z, 2);
                Assert.True(p.Color.X < 255f);
            });
        }

        [Fact]
        public void RainDropsFiftyASecondAcrossTheWidthFallingFasterAndFaster()
        {
            var system = new RainParticleSystem();
            var particles = system.Emitters["Rain"].Particles;
            system.Update(Frame);
            Assert.Equal(50, particles.Count);
            Assert.All(particles, p =>
            {
                Assert.InRange(p.Position.X, 0f, 800f);
                // Drops start 50 above the top edge, checked to one decimal.
                Assert.Equal(-50f, p.Position.Y, 1);
            });
            // The same drop object is followed across later updates.
            var drop = particles[0];
            float speed = drop.Velocity.Y;

            Run(system, 0.5f);
            // No extra drops arrive within the first half second.
            Assert.Equal(50, particles.Count);
            // Thirty frames raise its downward speed by more than 150, an acceleration above 300
            // per second squared.
            Assert.True(drop.Velocity.Y > speed + 150);
            Run(system, 0.5f);
            // A second batch of 50 arrives by the one-second mark.
            Assert.Equal(100, particles.Count);
        }

        [Fact]
        public void RandomBurstsAPointALineARingAndARectangleOutlineEverySecond()
        {
            var system = new RandomParticleSystem();
            system.Update(Frame);
            var emitters = system.Emitters;

            Assert.All(emitters["Point"].Particles, p => Assert.Equal(new Vector2(150, 150), p.Position));
            Assert.All(emitters["Line"].Particles, p =>
            {
                Assert.InRange(p.Position.X, 400f, 600f);
                Assert.Equal(225f, p.Position.Y);
            });
            // Every particle lies on a ring of radius 100 around (150, 400).
            Assert.All(emitters["Circle"].Particles, p => Assert.Equal(100f, Distance(p.Position, 150, 400), 2));
            Assert.All(emitters["Square"].Particles, p =>
            {
                // Offsets from the rectangle centre (500, 400), whose half-width is 100 and
                // half-height 75.
                float x = Math.Abs(p.Position.X - 500), y = Math.Abs(p.Position.Y - 400);
                // A particle is on the outline when it sits on a vertical side within the height,
                // or on a horizontal side within the width.
                Assert.True((x == 100 && y <= 75) || (y == 75 && x <= 100));
            });
            Assert.Equal(new[] { 150, 150, 150, 250 }, emitters.Values.Select(e => e.Particles.Count));
            // Colours vary per particle, with more than 100 distinct values among 150.
            Assert.True(emitters["Point"].Particles.Select(p => p.Color).Distinct().Count() > 100);

            Run(system, 1f);
            // A particle younger than 0.1 seconds in each emitter shows that each one burst again.
            Assert.All(emitters.Values, e => Assert.Contains(e.Particles, p => p.Age < 0.1f));
        }

        [Fact]
        public void RingOfFireIsTwoAdditiveOrangeRingsMovingOutward()
        {
            var system = new RingOfFireParticleSystem();
            // 18 frames of updates.
            Run(system, 0.3f);

            Assert.Equal(new[] { "DyingFireRing", "FireRing" }, system.Emitters.Keys);
            Assert.All(system.Emitters.Values, e =>
            {
                Assert.Equal(MBlendMode.Additive, e.EmitterProperties.BlendMode);
                Assert.NotEmpty(e.Particles);
                Assert.All(e.Particles, p =>
                {
                    Assert.Equal(new Vector3(255, 128, 0), p.Color);
                    float speed = (float)Math.Sqrt(p.Velocity.X * p.Velocity.X + p.Velocity.Y * p.Velocity.Y);
                    // Particles start on a ring of radius 55 and move straight outward at constant
                    // speed; for example speed 100 and age 0.2 give a distance of 75.
                    Assert.Equal(55 + speed * p.Age, Distance(p.Position, 400, 300), 0.01);
                });
            });
        }

        [Fact]
        public void SmokeRisesBendsToTheLowerRightAndStaysGrey()
        {
            var system = new SmokeParticleSystem();
            var particles = system.Emitters["Smoke"].Particles;
            Run(system, 1f);

            // About 150 live particles after one second, with a range for variation.
            Assert.InRange(particles.Count, 145, 155);
            Assert.All(particles, p =>
            {
                // Grey means all three channels are equal.
                Assert.True(p.Color.X == p.Color.Y && p.Color.Y == p.Color.Z);
                Assert.InRange(p.InitialColor.X, 0f, 32f);
                if (p.Age > 0.5f)
                {
                    // Particles older than half a second have risen above y 300, and none is still
                    // rising at 60 or more.
                    Assert.True(p.Position.Y < 300f);
                    Assert.True(p.Velocity.Y > -60f);
                }
            });
        }

        [Fact]
        public void SnowFallsAcrossTheWidthSpinningAndFading()
        {
            var system = new SnowParticleSystem();
            var particles = system.Emitters["Snow"].Particles;
            Run(system, 5f);

            // Between 600 and 760 flakes are alive after five seconds.
            Assert.InRange(particles.Count, 600, 760);
            Assert.All(particles, p =>
            {
                Assert.InRange(p.Position.X, -50f, 850f);
                Assert.InRange(p.Velocity.Y, 50f, 100f);
                // Flakes start at y -50 and fall at constant speed; for example a speed of 80 at
                // age 2 gives y 110.
                Assert.Equal(-50 + p.Velocity.Y * p.Age, p.Position.Y, 0.01);
                // Rotation starts at zero and grows at a constant rate.
                Assert.Equal(p.RotationalVelocity * p.Age, p.Rotation, 0.01);
                if (p.Age > p.Lifetime / 2)
                    Assert.True(p.Alpha < 0.5f);
            });
        }

        [Fact]
        public void SprayShootsSquaresUpAndLeftThatFallBack()
        {
            var system = new SprayParticleSystem();
            // This system registers its emitter under the key "Fountain".
            var particles = system.Emitters["Fountain"].Particles;
            system.Update(Frame);
            Assert.All(particles, p =>
            {
                Assert.Equal(new Vector2(600, 200), p.Position);
                // Launch velocity is 120 to 240 leftward and 100 upward.
                Assert.InRange(p.Velocity.X, -240f, -120f);
                Assert.Equal(-100f, p.Velocity.Y);
            });

            Run(system, 1.5f);
            // Only particles older than 1.2 seconds are checked; by then they have moved left and
            // fallen back below the nozzle.
            Assert.All(particles.Where(p => p.Age > 1.2f), p =>
            {
                Assert.True(p.Position.X < 600f);
                Assert.True(p.Position.Y > 200f);
            });
        }
    }
}
