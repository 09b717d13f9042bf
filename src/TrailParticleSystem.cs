/*
 * Builds a particle system with one TrailEmitter, keyed "Trail", at (400, 300).
 */
using MParticles.MGObjects;
using MParticles.Renderers.SFML;


namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class TrailParticleSystem : SFMLParticleSystem
    {
        public TrailParticleSystem()
        { 
            // Trail particles copy this position when they spawn.
            var emitter = new TrailEmitter { EmitterProperties = { Position = new Vector2(400, 300) } };
            Emitters.Add("Trail", emitter);

        }
    }
}
