// Stand-in for XNA Game Studio 3.1, which can't be had here: a plane given by its equation.
// Only the members that the game calls.

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The plane of points p with Dot(Normal, p) + D = 0.
    /// </summary>
    public struct Plane
    {
        public Vector3 Normal;
        public float D;

        /// <summary>
        /// Takes Normal from X, Y, Z and D from W.
        /// </summary>
        public Plane(Vector4 value)
        {
            Normal = new Vector3(value.X, value.Y, value.Z);
            D = value.W;
        }
    }
}
