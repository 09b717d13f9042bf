/*
 * Drives the test-bed Program by calling its key, mouse and frame handlers directly with built
 * event arguments, checking which preset is shown, that a frame updates only that preset, and how
 * the trail follows the mouse. Each test builds a fresh Program, whose window is open after
 * construction.
 */
using System.Linq;
using MParticles.MGObjects;
using MParticles.SFML.TestBed;
using SFML.Window;
using Xunit;

// CSFML's windows and GL contexts are used from one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MParticles.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void ArrowsStepThroughTheElevenSystemsWrappingAndEscapeQuits()
        {
            Program program = new Program();
            Assert.Equal(new[]
            {
                "CampFireParticleEffect", "DotParticleSystem", "FlowerBloomParticleSystem", "FountainParticleSystem",
                "RainParticleSystem", "RandomParticleSystem", "RingOfFireParticleSystem", "SmokeParticleSystem",
                "SnowParticleSystem", "SprayParticleSystem", "TrailParticleSystem"
            }, program.Systems.Select(system => system.GetType().Name));
            // Shown is the index into Systems and starts at the first one.
            Assert.Equal(0, program.Shown);

            // Left from index 0 wraps to the last index, 10, and Right from 10 wraps back to 0;
            // the handlers are given no sender.
            program.OnKeyPressed(null, new KeyEventArgs { Code = Keyboard.Key.Left });
            Assert.Equal(10, program.Shown);
            program.OnKeyPressed(null, new KeyEventArgs { Code = Keyboard.Key.Right });
            Assert.Equal(0, program.Shown);
            program.OnKeyPressed(null, new KeyEventArgs { Code = Keyboard.Key.Right });
            Assert.Equal(1, program.Shown);

            Assert.True(program.Window.IsOpen);
            program.OnKeyPressed(null, new KeyEventArgs { Code = Keyboard.Key.Escape });
            Assert.False(program.Window.IsOpen);
        }

        [Fact]
        public void AFrameUpdatesOnlyTheShownSystem()
        {
            Program program = new Program();
            program.OnKeyPressed(null, new KeyEventArgs { Code = Keyboard.Key.Right });
            // With index 1 shown, a 0.1 second frame spawns the dot system's 200 particles.
            program.Frame(0.1f);

            Assert.Equal(200, program.Systems[1].Emitters["Dot"].Particles.Count);
            // Every other system still has no particles in any emitter.
            Assert.All(program.Systems.Where((system, index) => index != 1),
                system => Assert.All(system.Emitters.Values, emitter => Assert.Empty(emitter.Particles)));
        }

        [Fact]
        public void TheTrailFollowsTheMouseAndItsParticlesStayWhereTheySpawned()
        {
            Program program = new Program();
            // Left from index 0 selects index 10.
            program.OnKeyPressed(null, new KeyEventArgs { Code = Keyboard.Key.Left });
            // The mouse is moved before the first frame, so the first particles spawn at (100,
            // 150).
            program.OnMouseMoved(null, new MouseMoveEventArgs { X = 100, Y = 150 });
            program.Frame(0.1f);
            program.OnMouseMoved(null, new MouseMoveEventArgs { X = 700, Y = 500 });
            program.Frame(0.1f);
            program.Frame(0.1f);

            var particles = program.Systems[10].Emitters["Trail"].Particles;
            var first = particles.Where(p => p.Position.X == 100 && p.Position.Y == 150).ToList();
            var second = particles.Where(p => p.Position.X == 700 && p.Position.Y == 500).ToList();
            Assert.NotEmpty(first);
            Assert.NotEmpty(second);
            // Every particle sits exactly at one of the two mouse positions, so trail particles do
            // not move after they spawn.
            Assert.Equal(particles.Count, first.Count + second.Count);
            // Particles spawned in the last frame have full alpha.
            Assert.All(particles.Where(p => p.Age == 0), p => Assert.Equal(1f, p.Alpha));
            Assert.Equal(MBlendMode.Additive, program.Systems[10].Emitters["Trail"].EmitterProperties.BlendMode);
        }
    }
}
