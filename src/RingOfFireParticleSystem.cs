/*
 * Builds a particle system with two emitters both centred at (400, 300): a dying fire ring and the
 * fading fire ring.
 */
using MParticles.MGObjects;
using MParticles.Renderers.SFML;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class RingOfFireParticleSystem : SFMLParticleSystem
    {
        public RingOfFireParticleSystem()
        {
            var emitterFade = new FireRingEmitter
            {
                EmitterProperties = {Position = new Vector2(400, 300)}
            };

            var emitterDying = new DyingFireRingEmitter
            {
                EmitterProperties = { Position = new Vector2(400, 300) }
            };

            // The emitters are stored under these names, with DyingFireRing added first.
            Emitters.Add("DyingFireRing", emitterDying);
           Emitters.Add("FireRing", emitterFade);


        }

    }
}
