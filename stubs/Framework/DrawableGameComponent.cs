// Stand-in for XNA Game Studio 3.1, which can't be had here: a component that Game.Draw also
// draws, in DrawOrder.

using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A component that loads content when initialized and is drawn by Game.Draw, lowest
    /// DrawOrder first.
    /// </summary>
    public class DrawableGameComponent : GameComponent
    {
        public int DrawOrder;

        public DrawableGameComponent(Game game)
            : base(game)
        {
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return Game.GraphicsDevice; }
        }

        public override void Initialize()
        {
            base.Initialize();
            LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }
    }
}
