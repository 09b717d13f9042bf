/*
 * Builds a particle system with one SprayEmitter, keyed "Fountain".
 */
using MParticles.MGObjects;
using MParticles.Renderers.SFML;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class SprayParticleSystem : SFMLParticleSystem
    {


        public SprayParticleSystem()
        {
                // Placed at (600, 200), right of centre, so the leftward spray has room.
                var emitter = new SprayEmitter { EmitterProperties = { Position = new Vector2(600, 200) } };
                Emitters.Add("Fountain", emitter);
  
        }
    }
}
