using System;
using MParticles.MGObjects;

namespace MParticles.MMath
{
    public static class MathUtils
    {
        public static float Lerp(float from, float to, float amount)
        {
            return from + (to - from) * amount;
        }

        /// <summary>The point at angleDegrees on a circle of radius around the origin; 0 degrees is +x.</summary>
        public static Vector2 PointOnCircle(float angleDegrees, float radius)
        {
            double radians = angleDegrees * Math.PI / 180.0;
            return new Vector2((float)(radius * Math.Cos(radians)), (float)(radius * Math.Sin(radians)));
        }
    }
}
