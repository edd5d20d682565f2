// Stand-in for XNA Game Studio 3.1, which can't be had here: a bounding sphere for collisions.
// Only the members that the game calls; the vector arithmetic goes through Vector3 to System.Numerics.

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A sphere given by its center and radius.
    /// </summary>
    public struct BoundingSphere
    {
        public Vector3 Center;
        public float Radius;

        public BoundingSphere(Vector3 center, float radius)
        {
            Center = center;
            Radius = radius;
        }

        /// <summary>
        /// Contains when the point is strictly inside, Intersects when it is on the surface.
        /// </summary>
        public ContainmentType Contains(Vector3 point)
        {
            Vector3 offset = point - Center;
            float distanceSquared = Vector3.Dot(offset, offset);
            float radiusSquared = Radius * Radius;
            if (distanceSquared < radiusSquared)
            {
                return ContainmentType.Contains;
            }
            if (distanceSquared == radiusSquared)
            {
                return ContainmentType.Intersects;
            }
            return ContainmentType.Disjoint;
        }

        /// <summary>
        /// Contains when sphere lies wholly inside this one, Disjoint when they are apart.
        /// </summary>
        public ContainmentType Contains(BoundingSphere sphere)
        {
            float distance = Vector3.Distance(Center, sphere.Center);
            if (distance > Radius + sphere.Radius)
            {
                return ContainmentType.Disjoint;
            }
            if (distance + sphere.Radius <= Radius)
            {
                return ContainmentType.Contains;
            }
            return ContainmentType.Intersects;
        }
    }
}
