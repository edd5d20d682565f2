// Stand-in for XNA Game Studio 3.1, which can't be had here: the renderer is not rebuilt, so
// sprites make no pixels. What each frame draws is kept, and the game prints it every 60th frame.

using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A font loaded from a file that is not read.
    /// </summary>
    public class SpriteFont
    {
        internal SpriteFont()
        {
        }
    }

    /// <summary>
    /// Draws sprites and text. Each is kept for the frame, in draw order: a sprite as
    /// [assetName], a string as "text".
    /// </summary>
    public class SpriteBatch
    {
        internal static List<string> FrameLog = new List<string>();

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
        }

        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
        }

        public void End()
        {
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            FrameLog.Add(" [" + texture.Name + "]");
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            FrameLog.Add(" [" + texture.Name + "]");
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
        {
            FrameLog.Add(" [" + texture.Name + "]");
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            FrameLog.Add(" [" + texture.Name + "]");
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            FrameLog.Add(" \"" + text + "\"");
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            FrameLog.Add(" \"" + text + "\"");
        }
    }
}
