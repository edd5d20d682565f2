// Stand-in for XNA Game Studio 3.1, which can't be had here: the result of a containment test.
// Only the members that the game calls.

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// How one bounding volume relates to another volume or a point.
    /// </summary>
    public enum ContainmentType
    {
        Disjoint,
        Contains,
        Intersects
    }
}
