// Stand-in for XNA Game Studio 3.1, which can't be had here: there is no mouse; it stays where
// SetPosition put it.

namespace Microsoft.Xna.Framework.Input
{
    public static class Mouse
    {
        static MouseState state;

        public static void SetPosition(int x, int y)
        {
            state = new MouseState(x, y);
        }

        public static MouseState GetState()
        {
            return state;
        }
    }

    /// <summary>
    /// The mouse's position in one reading.
    /// </summary>
    public struct MouseState
    {
        int x;
        int y;

        internal MouseState(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public int X { get { return x; } }
        public int Y { get { return y; } }
    }
}
