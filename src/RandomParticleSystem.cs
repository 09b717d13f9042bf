/*
 * Builds a demo particle system from four preset emitters: point, line, circle and square. Each
 * one is placed at its own screen position through an object initializer and then registered in
 * the system's Emitters collection under a name.
 */
using MParticles;
using MParticles.MGObjects;
using MParticles.Renderers.SFML;
using System.Linq;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects {
    /// <summary>
    /// Each of our preset particle systems inherits from the SFMLParticleSystem.
    /// </summary>
    public class RandomParticleSystem : SFMLParticleSystem {
        // We setup our emitters in the constructor. 
        public RandomParticleSystem() {
            // The nested EmitterProperties initializer sets Position on the properties object the
            // emitter already holds rather than replacing that object.
            PointEmitter pointEmitter = new PointEmitter() {
                EmitterProperties = {
                    Position = new Vector2(150, 150)
                }
            };
            LineEmitter lineEmitter = new LineEmitter() {
                EmitterProperties = {
                    Position = new Vector2(500, 225)
                }
            };
            CircleEmitter circleEmitter = new CircleEmitter() {
                EmitterProperties = {
                    Position = new Vector2(150, 400)
                }
            };
            SquareEmitter squareEmitter = new SquareEmitter() {
                EmitterProperties = {
                    Position = new Vector2(500, 400)
                }
            };

            // The string keys are the names the emitters are stored under in Emitters.
            Emitters.Add("Point", pointEmitter);
            Emitters.Add("Line", lineEmitter);
            Emitters.Add("Circle", circleEmitter);
            Emitters.Add("Square", squareEmitter);
        }
    }
}
