namespace MParticles.MGObjects
{
    public class Particle
    {
        public Vector2 Position { get; set; }
        public Vector2 Velocity { get; set; }
        public Vector2 Acceleration { get; set; }
        public Vector2 ExternalForce { get; set; }

        /// <summary>Seconds the particle lives; Age counts the seconds it has lived.</summary>
        public float Lifetime { get; set; }
        public float Age { get; set; }

        public float Alpha { get; set; }
        public float InitialAlpha { get; set; }
        public float MidlifeAlpha { get; set; }
        public float FinalAlpha { get; set; }

        public float Scale { get; set; }
        public float InitialScale { get; set; }
        public float FinalScale { get; set; }

        /// <summary>Red, green and blue, each 0 to 255.</summary>
        public Vector3 Color { get; set; }
        public Vector3 InitialColor { get; set; }
        public Vector3 MidlifeColor { get; set; }
        public Vector3 FinalColor { get; set; }

        /// <summary>Degrees.</summary>
        public float Rotation { get; set; }
        public float RotationalVelocity { get; set; }
        public float RotationalAcceleration { get; set; }

        /// <summary>What the renderer draws for this particle.</summary>
        public object UserObject { get; set; }
    }
}
