using MParticles;
using MParticles.MGObjects;
using MParticles.Renderers.SFML;
using System.Linq;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects {
    /// <summary>
    /// Each of our preset particle systems inherits from the SFMLParticleSystem.
    /// </summary>
    public class RainParticleSystem : SFMLParticleSystem {
        // We setup our emitters in the constructor. 
        public RainParticleSystem() {
            // Starting at y -50 puts the band of drops above the top edge of the window, so drops
            // are already falling when they come into view.
            RainEmitter rainEmitter = new RainEmitter() {
                EmitterProperties = {
                    Position = new Vector2(400, -50)
                }
            };

            // The key "Rain" must be unique in Emitters; adding the same key twice throws.
            Emitters.Add("Rain", rainEmitter);
        }
    }
}
