using System;
using MParticles.MMath;

namespace MParticles.MGObjects
{
    public static class RandomExtensions
    {
        /// <summary>A random value between min and max; min may be the larger.</summary>
        public static float Between(this Random random, float min, float max)
        {
            return MathUtils.Lerp(min, max, (float)random.NextDouble());
        }
    }
}
