// Stand-in for XNA Game Studio 3.1, which can't be had here: a part of the game that the game
// initializes and updates with itself.

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A part of the game that Game.Initialize initializes and Game.Update updates.
    /// </summary>
    public class GameComponent
    {
        Game game;

        public GameComponent(Game game)
        {
            this.game = game;
        }

        public Game Game
        {
            get { return game; }
        }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }
    }
}
