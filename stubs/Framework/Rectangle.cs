// Stand-in for XNA Game Studio 3.1, which can't be had here: an integer screen rectangle.
// Only the members that the game calls.

using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// An axis-aligned rectangle with integer position and size; X, Y is the top-left corner.
    /// </summary>
    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public Point Location
        {
            get
            {
                return new Point(X, Y);
            }
        }

        public Point Center
        {
            get
            {
                return new Point(X + Width / 2, Y + Height / 2);
            }
        }

        /// <summary>
        /// True when the rectangles overlap with positive area; touching edges don't count.
        /// </summary>
        public bool Intersects(Rectangle value)
        {
            return Math.Max(X, value.X) < Math.Min(X + Width, value.X + value.Width)
                && Math.Max(Y, value.Y) < Math.Min(Y + Height, value.Y + value.Height);
        }
    }
}
