/*
 * Builds a campfire effect from three emitters anchored at the same point, (400, 500), and
 * registers them under string keys in the system's Emitters collection.
 */
using MParticles.MGObjects;
using MParticles.Renderers.SFML;

namespace MParticles.SFML.TestBed.Preset_Particle_Effects
{
    public class CampFireParticleEffect : SFMLParticleSystem
    {
        public CampFireParticleEffect()
        {
            // The nested initializer sets Position on the emitter's existing EmitterProperties
            // after its constructor has run, rather than replacing that object.
            FireEmitter fireEmitter = new FireEmitter() { EmitterProperties = { Position = new Vector2(400.0f, 500.0f) } };
            EmberEmitter emberEmitter = new EmberEmitter() { EmitterProperties = { Position = new Vector2(400.0f, 500.0f) } };
            CFireSmokeEmitter cfireSmokeEmitter = new CFireSmokeEmitter() { EmitterProperties = { Position = new Vector2(400.0f, 500.0f) } };
            
            this.Emitters.Add("CFireSmokee", cfireSmokeEmitter);
            this.Emitters.Add("Fire", fireEmitter);
            this.Emitters.Add("Ember", emberEmitter);
        }
    }
}
