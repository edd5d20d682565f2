// Stand-in for XNA Game Studio 3.1, which can't be had here: a four-component vector.
// Only the members that the game calls; the arithmetic is handed on to System.Numerics.

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A vector with four float components, such as a homogeneous position or plane coefficients.
    /// </summary>
    public struct Vector4
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        public Vector4(Vector3 value, float w)
        {
            X = value.X;
            Y = value.Y;
            Z = value.Z;
            W = w;
        }

        internal Vector4(System.Numerics.Vector4 value)
        {
            X = value.X;
            Y = value.Y;
            Z = value.Z;
            W = value.W;
        }

        internal System.Numerics.Vector4 ToNumerics()
        {
            return new System.Numerics.Vector4(X, Y, Z, W);
        }

        /// <summary>
        /// Transforms the vector by a matrix (row vector times matrix).
        /// </summary>
        public static Vector4 Transform(Vector4 vector, Matrix matrix)
        {
            return new Vector4(System.Numerics.Vector4.Transform(vector.ToNumerics(), matrix.ToNumerics()));
        }

        public static Vector4 operator *(Vector4 value, float scaleFactor)
        {
            return new Vector4(value.X * scaleFactor, value.Y * scaleFactor, value.Z * scaleFactor, value.W * scaleFactor);
        }
    }
}
