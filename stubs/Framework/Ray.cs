// Stand-in for XNA Game Studio 3.1, which can't be had here: a ray for picking and lock-on tests.
// Only the members that the game calls; the vector arithmetic goes through Vector3 to System.Numerics.

using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A half-line starting at Position and running along Direction.
    /// </summary>
    public struct Ray
    {
        public Vector3 Position;
        public Vector3 Direction;

        public Ray(Vector3 position, Vector3 direction)
        {
            Position = position;
            Direction = direction;
        }

        /// <summary>
        /// The t of the first hit at Position + t * Direction; 0 when Position is inside the sphere,
        /// null on a miss or when the sphere lies behind Position.
        /// </summary>
        public float? Intersects(BoundingSphere sphere)
        {
            Vector3 offset = Position - sphere.Center;
            float c = Vector3.Dot(offset, offset) - sphere.Radius * sphere.Radius;
            if (c < 0f)
            {
                return 0f;
            }
            float b = Vector3.Dot(offset, Direction);
            if (b >= 0f)
            {
                return null;
            }
            float a = Vector3.Dot(Direction, Direction);
            float discriminant = b * b - a * c;
            if (discriminant < 0f)
            {
                return null;
            }
            return (-b - MathF.Sqrt(discriminant)) / a;
        }
    }
}
