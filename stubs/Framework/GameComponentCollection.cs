// Stand-in for XNA Game Studio 3.1, which can't be had here: the game's list of components.

using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The game's components. A component may be added from another thread while the game
    /// runs, so the game walks a snapshot of the list.
    /// </summary>
    public class GameComponentCollection
    {
        List<GameComponent> components = new List<GameComponent>();

        public void Add(GameComponent component)
        {
            lock (components)
            {
                components.Add(component);
            }
        }

        internal GameComponent[] Snapshot()
        {
            lock (components)
            {
                return components.ToArray();
            }
        }
    }
}
