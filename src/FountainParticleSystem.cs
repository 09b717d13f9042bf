/*
 * Builds a particle system holding one fountain emitter at (400, 200), keyed "Fountain".
 */
using MParticles.MGObjects;
using MParticles.Renderers.SFML;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class FountainParticleSystem : SFMLParticleSystem
    {
        public FountainParticleSystem()
        {
            FountainEmitter emitter = new FountainEmitter() { EmitterProperties = { Position = new Vector2(400.0f, 200.0f) } };
            this.Emitters.Add("Fountain", emitter);
        }
    }
}
