/*
 * Builds a particle system holding one dot emitter at (400, 300), keyed "Dot".
 */
using MParticles.MGObjects;
using MParticles.Renderers.SFML;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class DotParticleSystem : SFMLParticleSystem
    {
        public DotParticleSystem()
        {
            DotEmitter emitter = new DotEmitter() { EmitterProperties = { Position = new Vector2(400.0f, 300.0f) } };
            this.Emitters.Add("Dot", emitter);
        }
    }
}
