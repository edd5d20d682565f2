// Stand-in for XNA Game Studio 3.1, which can't be had here: a three-component vector.
// Only the members that the game calls; the arithmetic is handed on to System.Numerics.

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A vector with three float components. Right-handed: Forward is (0, 0, -1).
    /// </summary>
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

        internal Vector3(System.Numerics.Vector3 value)
        {
            X = value.X;
            Y = value.Y;
            Z = value.Z;
        }

        public static Vector3 Zero
        {
            get
            {
                return new Vector3(0f, 0f, 0f);
            }
        }

        public static Vector3 Up
        {
            get
            {
                return new Vector3(0f, 1f, 0f);
            }
        }

        public static Vector3 Down
        {
            get
            {
                return new Vector3(0f, -1f, 0f);
            }
        }

        public static Vector3 Right
        {
            get
            {
                return new Vector3(1f, 0f, 0f);
            }
        }

        public static Vector3 Forward
        {
            get
            {
                return new Vector3(0f, 0f, -1f);
            }
        }

        internal System.Numerics.Vector3 ToNumerics()
        {
            return new System.Numerics.Vector3(X, Y, Z);
        }

        /// <summary>
        /// Transforms a position by a matrix (row vector times matrix, translation included).
        /// </summary>
        public static Vector3 Transform(Vector3 position, Matrix matrix)
        {
            return new Vector3(System.Numerics.Vector3.Transform(position.ToNumerics(), matrix.ToNumerics()));
        }

        /// <summary>
        /// Rotates a vector by a quaternion.
        /// </summary>
        public static Vector3 Transform(Vector3 value, Quaternion rotation)
        {
            return new Vector3(System.Numerics.Vector3.Transform(value.ToNumerics(), rotation.ToNumerics()));
        }

        public static Vector3 Cross(Vector3 vector1, Vector3 vector2)
        {
            return new Vector3(System.Numerics.Vector3.Cross(vector1.ToNumerics(), vector2.ToNumerics()));
        }

        public static float Dot(Vector3 vector1, Vector3 vector2)
        {
            return System.Numerics.Vector3.Dot(vector1.ToNumerics(), vector2.ToNumerics());
        }

        public static float Distance(Vector3 value1, Vector3 value2)
        {
            return System.Numerics.Vector3.Distance(value1.ToNumerics(), value2.ToNumerics());
        }

        /// <summary>
        /// Linear interpolation: value1 at amount 0, value2 at amount 1.
        /// </summary>
        public static Vector3 Lerp(Vector3 value1, Vector3 value2, float amount)
        {
            return new Vector3(System.Numerics.Vector3.Lerp(value1.ToNumerics(), value2.ToNumerics(), amount));
        }

        /// <summary>
        /// Scales this vector in place to unit length.
        /// </summary>
        public void Normalize()
        {
            this = new Vector3(System.Numerics.Vector3.Normalize(ToNumerics()));
        }

        /// <summary>
        /// A copy of the vector scaled to unit length.
        /// </summary>
        public static Vector3 Normalize(Vector3 value)
        {
            return new Vector3(System.Numerics.Vector3.Normalize(value.ToNumerics()));
        }

        public float Length()
        {
            return ToNumerics().Length();
        }

        public static Vector3 operator +(Vector3 value1, Vector3 value2)
        {
            return new Vector3(value1.X + value2.X, value1.Y + value2.Y, value1.Z + value2.Z);
        }

        public static Vector3 operator -(Vector3 value1, Vector3 value2)
        {
            return new Vector3(value1.X - value2.X, value1.Y - value2.Y, value1.Z - value2.Z);
        }

        public static Vector3 operator *(Vector3 value, float scaleFactor)
        {
            return new Vector3(value.X * scaleFactor, value.Y * scaleFactor, value.Z * scaleFactor);
        }

        public static Vector3 operator -(Vector3 value)
        {
            return new Vector3(-value.X, -value.Y, -value.Z);
        }

        public static bool operator ==(Vector3 value1, Vector3 value2)
        {
            return value1.X == value2.X && value1.Y == value2.Y && value1.Z == value2.Z;
        }

        public static bool operator !=(Vector3 value1, Vector3 value2)
        {
            return !(value1 == value2);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Vector3))
            {
                return false;
            }
            return this == (Vector3)obj;
        }

        public override int GetHashCode()
        {
            // Mixes the component hashes with shifts and XOR, where XNA adds the three component
            // hashes, so hash values here differ from XNA's.
            return X.GetHashCode() ^ (Y.GetHashCode() << 2) ^ (Z.GetHashCode() >> 2);
        }
    }
}
