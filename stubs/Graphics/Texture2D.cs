// Stand-in for XNA Game Studio 3.1, which can't be had here: textures keep their size and
// pixels; render targets hand out a texture of their size. Nothing is drawn into them.

using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public abstract class Texture
    {
    }

    /// <summary>
    /// A texture's size and pixels. Name is the asset name of a loaded texture.
    /// </summary>
    public class Texture2D : Texture
    {
        int width;
        int height;
        Color[] pixels;

        public string Name = "";

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, TextureUsage usage, SurfaceFormat format)
            : this(width, height, new Color[width * height])
        {
        }

        internal Texture2D(int width, int height, Color[] pixels)
        {
            this.width = width;
            this.height = height;
            this.pixels = pixels;
        }

        public int Width
        {
            get { return width; }
        }

        public int Height
        {
            get { return height; }
        }

        /// <summary>
        /// Copies the pixels, row by row, into data.
        /// </summary>
        public void GetData<T>(T[] data) where T : struct
        {
            Array.Copy(pixels, data, pixels.Length);
        }

        public void SetData<T>(T[] data) where T : struct
        {
            Array.Copy(data, pixels, pixels.Length);
        }
    }

    public class RenderTarget2D
    {
        Texture2D texture;

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
        {
            texture = new Texture2D(width, height, new Color[width * height]);
        }

        /// <summary>
        /// The target's contents as a texture of its size.
        /// </summary>
        public Texture2D GetTexture()
        {
            return texture;
        }
    }
}
