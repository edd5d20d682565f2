// Stand-in for XNA Game Studio 3.1, which can't be had here: a two-component vector.
// Only the members that the game calls; the arithmetic is handed on to System.Numerics.

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A vector with two float components, used for screen positions and sizes.
    /// </summary>
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        internal Vector2(System.Numerics.Vector2 value)
        {
            X = value.X;
            Y = value.Y;
        }

        public static Vector2 Zero
        {
            get
            {
                return new Vector2(0f, 0f);
            }
        }

        internal System.Numerics.Vector2 ToNumerics()
        {
            return new System.Numerics.Vector2(X, Y);
        }

        /// <summary>
        /// Linear interpolation: value1 at amount 0, value2 at amount 1.
        /// </summary>
        public static Vector2 Lerp(Vector2 value1, Vector2 value2, float amount)
        {
            return new Vector2(System.Numerics.Vector2.Lerp(value1.ToNumerics(), value2.ToNumerics(), amount));
        }

        public static Vector2 operator +(Vector2 value1, Vector2 value2)
        {
            return new Vector2(value1.X + value2.X, value1.Y + value2.Y);
        }

        public static Vector2 operator -(Vector2 value1, Vector2 value2)
        {
            return new Vector2(value1.X - value2.X, value1.Y - value2.Y);
        }

        public static Vector2 operator *(Vector2 value, float scaleFactor)
        {
            return new Vector2(value.X * scaleFactor, value.Y * scaleFactor);
        }
    }
}
