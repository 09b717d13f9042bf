/*
 * Three-float value type used for RGB colours; it has no operators.
 */
namespace MParticles.MGObjects
{
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
