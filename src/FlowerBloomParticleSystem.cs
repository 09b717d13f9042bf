/*
 * Builds a particle system holding a single petal-bloom emitter placed at (400, 300), keyed
 * "Bloom".
 */
using MParticles.MGObjects;
using MParticles.Renderers.SFML;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class FlowerBloomParticleSystem : SFMLParticleSystem
    {
        public FlowerBloomParticleSystem()
        {
            FlowerBloomEmitter emitter = new FlowerBloomEmitter();
            emitter.EmitterProperties.Position = new Vector2(400.0f, 300.0f);
            this.Emitters.Add("Bloom", emitter);
        }
    }
}
