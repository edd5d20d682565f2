// Stand-in for XNA Game Studio 3.1, which can't be had here: the keyboard keys the game reads.

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// The keys the game reads.
    /// </summary>
    public enum Keys
    {
        A,
        H,
        Z,
        Up,
        Down,
        Left,
        Right,
        Space,
        Enter,
        LeftControl,
        OemComma,
        OemPeriod
    }
}
