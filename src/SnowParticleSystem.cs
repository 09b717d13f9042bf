/*
 * Builds a particle system with one SnowEmitter, keyed "Snow".
 */
using MParticles.MGObjects;
using MParticles.Renderers.SFML;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class SnowParticleSystem : SFMLParticleSystem
    {
        public SnowParticleSystem()
        {
            // y = -50 is above y = 0, so flakes start just above the top edge.
            var emitter = new SnowEmitter
            {
                EmitterProperties = {Position = new Vector2(400, -50)}
            };
            Emitters.Add("Snow", emitter);
        }
    }
}
