// Stand-in for XNA Game Studio 3.1, which can't be had here: makes the (drawing-free) graphics
// device for the game and applies the back buffer size.

using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Makes the game's graphics device when the game runs. The back buffer starts at 800 x 600
    /// and takes the preferred size on ApplyChanges.
    /// </summary>
    public class GraphicsDeviceManager
    {
        GraphicsDevice graphicsDevice;

        public int PreferredBackBufferWidth = 800;
        public int PreferredBackBufferHeight = 600;
        public bool IsFullScreen;
        public bool SynchronizeWithVerticalRetrace = true;

        public GraphicsDeviceManager(Game game)
        {
            game.graphicsDeviceManager = this;
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDevice; }
        }

        internal void CreateDevice()
        {
            graphicsDevice = new GraphicsDevice(PreferredBackBufferWidth, PreferredBackBufferHeight);
        }

        public void ApplyChanges()
        {
            graphicsDevice.SetBackBufferSize(PreferredBackBufferWidth, PreferredBackBufferHeight);
        }
    }
}
