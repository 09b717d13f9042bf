/*
 * Updates every emitter with the same elapsed seconds, then draws each emitter's particles with
 * that emitter's blend mode, with emitters taken in insertion order.
 */
using System.Collections.Generic;
using MParticles.MGObjects;
using SFML.Graphics;

namespace MParticles.Renderers.SFML
{
    /// <summary>
    /// A set of named emitters, updated together and drawn onto an SFML window in the order they
    /// were added.
    /// </summary>
    public class SFMLParticleSystem
    {
        public OrderedDictionary<string, AbstractEmitter> Emitters { get; } = new OrderedDictionary<string, AbstractEmitter>();

        public void Update(float seconds)
        {
            foreach (AbstractEmitter emitter in Emitters.Values)
                emitter.Update(seconds);
        }

        public void Draw(RenderWindow window)
        {
            foreach (AbstractEmitter emitter in Emitters.Values)
            {
                // Additive maps to SFML's Add; any other value maps to Alpha.
                RenderStates states = new RenderStates(emitter.EmitterProperties.BlendMode == MBlendMode.Additive ? BlendMode.Add : BlendMode.Alpha);
                foreach (Particle particle in emitter.Particles)
                {
                    emitter.OnRefreshUserObject?.Invoke(particle);
                    // UserObject must hold a Sprite by now, set by a creation or refresh callback;
                    // any other type fails the cast.
                    window.Draw((Sprite)particle.UserObject, states);
                }
            }
        }
    }
}
