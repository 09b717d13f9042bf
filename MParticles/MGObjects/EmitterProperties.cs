/*
 * Holds the emission settings AbstractEmitter reads each Update, plus the blend mode the SFML
 * renderer reads.
 */
using System;

namespace MParticles.MGObjects
{
    public class EmitterProperties
    {
        public Vector2 Position { get; set; }
        public int ParticlesPerInterval { get; set; }
        /// <summary>
        /// Zero by default, which lets no particle be emitted.
        /// </summary>
        public int MaxParticles { get; set; }
        public EmissionStyle EmissionStyle { get; set; }
        /// <summary>The length of one emission interval.</summary>
        public TimeSpan EmissionRate { get; set; } = TimeSpan.FromSeconds(1);
        public MBlendMode BlendMode { get; set; }
    }
}
