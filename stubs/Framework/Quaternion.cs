// Stand-in for XNA Game Studio 3.1, which can't be had here: a rotation quaternion.
// Only the members that the game calls; the arithmetic is handed on to System.Numerics.

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A quaternion (X, Y, Z vector part, W scalar part) describing a rotation.
    /// </summary>
    public struct Quaternion
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Quaternion(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        internal Quaternion(System.Numerics.Quaternion value)
        {
            X = value.X;
            Y = value.Y;
            Z = value.Z;
            W = value.W;
        }

        public static Quaternion Identity
        {
            get
            {
                return new Quaternion(0f, 0f, 0f, 1f);
            }
        }

        internal System.Numerics.Quaternion ToNumerics()
        {
            return new System.Numerics.Quaternion(X, Y, Z, W);
        }

        /// <summary>
        /// A rotation of angle radians about axis, which should be of unit length.
        /// </summary>
        public static Quaternion CreateFromAxisAngle(Vector3 axis, float angle)
        {
            return new Quaternion(System.Numerics.Quaternion.CreateFromAxisAngle(axis.ToNumerics(), angle));
        }

        /// <summary>
        /// Interpolates the shortest way from quaternion1 to quaternion2; the result is normalized.
        /// </summary>
        public static Quaternion Lerp(Quaternion quaternion1, Quaternion quaternion2, float amount)
        {
            return new Quaternion(System.Numerics.Quaternion.Lerp(quaternion1.ToNumerics(), quaternion2.ToNumerics(), amount));
        }

        /// <summary>
        /// The Hamilton product quaternion1 * quaternion2.
        /// </summary>
        public static Quaternion operator *(Quaternion quaternion1, Quaternion quaternion2)
        {
            return new Quaternion(quaternion1.ToNumerics() * quaternion2.ToNumerics());
        }
    }
}
