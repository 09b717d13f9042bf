/*
 * Builds a particle system holding a single SmokeEmitter under the key "Smoke".
 */
using MParticles.Renderers.SFML;


namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class SmokeParticleSystem : SFMLParticleSystem
    {

        public SmokeParticleSystem()
        {
            // The emitter sets its own position to (400, 300).
            var emitter = new SmokeEmitter();
            Emitters.Add("Smoke", emitter);

        }
    }
}
