// Stand-in for XNA Game Studio 3.1, which can't be had here: there is no window, only its title.

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The game's window. Nothing is shown; the title is kept.
    /// </summary>
    public class GameWindow
    {
        public string Title;
    }
}
