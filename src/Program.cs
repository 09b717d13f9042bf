/*
 * Runs the test bed: every preset system is built once and one is shown. A loop dispatches window
 * events, measures the seconds since the previous frame, and updates and draws only the shown
 * system. Hidden systems are not updated, so each resumes where it stopped when shown again.
 */
using System.Diagnostics;
using MParticles.MGObjects;
using MParticles.Renderers.SFML;
using MParticles.SFML.TestBed.Preset_Particle_Effects;
using SFML.Graphics;
using SFML.Window;

namespace MParticles.SFML.TestBed
{
    /// <summary>
    /// Shows the preset particle systems one at a time in an 800x600 window: Right and Left step to
    /// the next and previous one, Escape or closing the window quits, and the mouse moves the trail.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Held apart from Systems so OnMouseMoved can move the trail's emitter whichever system is
        /// shown.
        /// </summary>
        private readonly TrailParticleSystem trail = new TrailParticleSystem();

        public Program()
        {
            Systems = new SFMLParticleSystem[]
            {
                new CampFireParticleEffect(), new DotParticleSystem(), new FlowerBloomParticleSystem(),
                new FountainParticleSystem(), new RainParticleSystem(), new RandomParticleSystem(),
                new RingOfFireParticleSystem(), new SmokeParticleSystem(), new SnowParticleSystem(),
                new SprayParticleSystem(), trail
            };
            Window.Closed += (sender, e) => Window.Close();
            Window.KeyPressed += OnKeyPressed;
            Window.MouseMoved += OnMouseMoved;
            Show(0);
        }

        public RenderWindow Window { get; } = new RenderWindow(new VideoMode(800, 600), "");
        public SFMLParticleSystem[] Systems { get; }
        public int Shown { get; private set; }

        public void OnKeyPressed(object sender, KeyEventArgs e)
        {
            switch (e.Code)
            {
                case Keyboard.Key.Right:
                    Show((Shown + 1) % Systems.Length);
                    break;
                case Keyboard.Key.Left:
                    // Adding Length keeps the dividend non-negative, since C#'s % takes the
                    // dividend's sign: from 0 with 11 systems, (0 + 11 - 1) % 11 = 10.
                    Show((Shown + Systems.Length - 1) % Systems.Length);
                    break;
                case Keyboard.Key.Escape:
                    Window.Close();
                    break;
            }
        }

        // The trail's particles stay where they spawn, so moving its emitter leaves a trail.
        public void OnMouseMoved(object sender, MouseMoveEventArgs e)
        {
            trail.Emitters["Trail"].EmitterProperties.Position = new Vector2(e.X, e.Y);
        }

        public void Frame(float seconds)
        {
            Systems[Shown].Update(seconds);
            Window.Clear(Color.Black);
            Systems[Shown].Draw(Window);
            Window.Display();
        }

        private void Show(int index)
        {
            Shown = index;
            // The title names the shown system by its class.
            Window.SetTitle(Systems[index].GetType().Name);
        }

        public static void Main()
        {
            Program program = new Program();
            Stopwatch clock = Stopwatch.StartNew();
            while (program.Window.IsOpen)
            {
                // Events are handled before the frame, so a key press switches systems before this
                // frame's update.
                program.Window.DispatchEvents();
                // Reading and then restarting gives each frame the time since the previous
                // restart, with event dispatch and drawing included.
                float seconds = (float)clock.Elapsed.TotalSeconds;
                clock.Restart();
                program.Frame(seconds);
            }
        }
    }
}
