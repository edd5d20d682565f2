// Stand-in for XNA Game Studio 3.1, which can't be had here: an integer point on the screen.
// Only the members that the game calls.

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A point with integer coordinates.
    /// </summary>
    public struct Point
    {
        public int X;
        public int Y;

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
