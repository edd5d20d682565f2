// Stand-in for XNA Game Studio 3.1, which can't be had here: the four controller slots.

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The controller slots, in order.
    /// </summary>
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }
}
