// Stand-in for XNA Game Studio 3.1, which can't be had here: a 4x4 transform matrix.
// Only the members that the game calls; the arithmetic is handed on to System.Numerics.

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A 4x4 matrix for row vectors (v * M) in right-handed coordinates. Rows 1 to 4 hold
    /// Right, Up, Backward and Translation.
    /// </summary>
    public struct Matrix
    {
        public float M11;
        public float M12;
        public float M13;
        public float M14;
        public float M21;
        public float M22;
        public float M23;
        public float M24;
        public float M31;
        public float M32;
        public float M33;
        public float M34;
        public float M41;
        public float M42;
        public float M43;
        public float M44;

        internal Matrix(System.Numerics.Matrix4x4 m)
        {
            M11 = m.M11; M12 = m.M12; M13 = m.M13; M14 = m.M14;
            M21 = m.M21; M22 = m.M22; M23 = m.M23; M24 = m.M24;
            M31 = m.M31; M32 = m.M32; M33 = m.M33; M34 = m.M34;
            M41 = m.M41; M42 = m.M42; M43 = m.M43; M44 = m.M44;
        }

        internal System.Numerics.Matrix4x4 ToNumerics()
        {
            return new System.Numerics.Matrix4x4(
                M11, M12, M13, M14,
                M21, M22, M23, M24,
                M31, M32, M33, M34,
                M41, M42, M43, M44);
        }

        public static Matrix Identity
        {
            get
            {
                return new Matrix(System.Numerics.Matrix4x4.Identity);
            }
        }

        /// <summary>
        /// The first row (M11, M12, M13).
        /// </summary>
        public Vector3 Right
        {
            get
            {
                return new Vector3(M11, M12, M13);
            }
            set
            {
                M11 = value.X;
                M12 = value.Y;
                M13 = value.Z;
            }
        }

        /// <summary>
        /// The second row (M21, M22, M23).
        /// </summary>
        public Vector3 Up
        {
            get
            {
                return new Vector3(M21, M22, M23);
            }
            set
            {
                M21 = value.X;
                M22 = value.Y;
                M23 = value.Z;
            }
        }

        /// <summary>
        /// The negated third row, -(M31, M32, M33); the row itself points backward.
        /// </summary>
        public Vector3 Forward
        {
            get
            {
                return new Vector3(-M31, -M32, -M33);
            }
            set
            {
                M31 = -value.X;
                M32 = -value.Y;
                M33 = -value.Z;
            }
        }

        /// <summary>
        /// The fourth row (M41, M42, M43).
        /// </summary>
        public Vector3 Translation
        {
            get
            {
                return new Vector3(M41, M42, M43);
            }
            set
            {
                M41 = value.X;
                M42 = value.Y;
                M43 = value.Z;
            }
        }

        public static Matrix CreateScale(float scale)
        {
            return new Matrix(System.Numerics.Matrix4x4.CreateScale(scale));
        }

        public static Matrix CreateScale(float xScale, float yScale, float zScale)
        {
            return new Matrix(System.Numerics.Matrix4x4.CreateScale(xScale, yScale, zScale));
        }

        public static Matrix CreateTranslation(Vector3 position)
        {
            return new Matrix(System.Numerics.Matrix4x4.CreateTranslation(position.ToNumerics()));
        }

        public static Matrix CreateTranslation(float xPosition, float yPosition, float zPosition)
        {
            return new Matrix(System.Numerics.Matrix4x4.CreateTranslation(xPosition, yPosition, zPosition));
        }

        /// <summary>
        /// A rotation about the Y axis; positive angles turn Forward towards -X.
        /// </summary>
        public static Matrix CreateRotationY(float radians)
        {
            return new Matrix(System.Numerics.Matrix4x4.CreateRotationY(radians));
        }

        public static Matrix CreateFromQuaternion(Quaternion quaternion)
        {
            return new Matrix(System.Numerics.Matrix4x4.CreateFromQuaternion(quaternion.ToNumerics()));
        }

        /// <summary>
        /// A view matrix: the camera looks down -Z towards cameraTarget.
        /// </summary>
        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            return new Matrix(System.Numerics.Matrix4x4.CreateLookAt(
                cameraPosition.ToNumerics(), cameraTarget.ToNumerics(), cameraUpVector.ToNumerics()));
        }

        /// <summary>
        /// A perspective projection; fieldOfView is vertical, in radians, and depth maps to 0..1.
        /// </summary>
        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
        {
            return new Matrix(System.Numerics.Matrix4x4.CreatePerspectiveFieldOfView(
                fieldOfView, aspectRatio, nearPlaneDistance, farPlaneDistance));
        }

        /// <summary>
        /// The inverse matrix; all NaN when the matrix is singular.
        /// </summary>
        public static Matrix Invert(Matrix matrix)
        {
            System.Numerics.Matrix4x4 result;
            System.Numerics.Matrix4x4.Invert(matrix.ToNumerics(), out result);
            return new Matrix(result);
        }

        public static Matrix Transpose(Matrix matrix)
        {
            return new Matrix(System.Numerics.Matrix4x4.Transpose(matrix.ToNumerics()));
        }

        /// <summary>
        /// Applies matrix1, then matrix2.
        /// </summary>
        public static Matrix operator *(Matrix matrix1, Matrix matrix2)
        {
            return new Matrix(System.Numerics.Matrix4x4.Multiply(matrix1.ToNumerics(), matrix2.ToNumerics()));
        }
    }
}
