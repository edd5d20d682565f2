// Stand-in for XNA Game Studio 3.1, which can't be had here: loads assets from plain files. A
// texture is a PNG, decoded with StbImageSharp; a sound effect is a WAV, whose header gives its
// length; a song, model, effect or font only needs its file, which is not read.

using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using StbImageSharp;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// Loads the file name.* under RootDirectory, relative to the program's folder, once per
    /// asset name, and throws ContentLoadException where there is none.
    /// </summary>
    public class ContentManager
    {
        public string RootDirectory = "";

        Dictionary<string, object> loaded = new Dictionary<string, object>();

        public T Load<T>(string assetName)
        {
            lock (loaded)
            {
                object asset;
                if (!loaded.TryGetValue(assetName, out asset))
                {
                    asset = Read(typeof(T), assetName, FindFile(assetName));
                    loaded[assetName] = asset;
                }
                return (T)asset;
            }
        }

        string FindFile(string assetName)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, RootDirectory);
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder))
                {
                    if (Path.GetFileNameWithoutExtension(file) == assetName)
                    {
                        return file;
                    }
                }
            }
            throw new ContentLoadException("Error loading \"" + assetName + "\". File not found.");
        }

        static object Read(Type type, string assetName, string file)
        {
            if (type == typeof(Texture2D))
            {
                ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha);
                Color[] pixels = new Color[image.Width * image.Height];
                for (int i = 0; i < pixels.Length; i++)
                {
                    pixels[i] = new Color(image.Data[i * 4], image.Data[i * 4 + 1], image.Data[i * 4 + 2], image.Data[i * 4 + 3]);
                }
                Texture2D texture = new Texture2D(image.Width, image.Height, pixels);
                texture.Name = assetName;
                return texture;
            }
            if (type == typeof(SoundEffect))
            {
                return new SoundEffect(ReadWaveDuration(file));
            }
            if (type == typeof(Song))
            {
                return new Song();
            }
            if (type == typeof(Model))
            {
                return new Model();
            }
            if (type == typeof(Effect))
            {
                return new Effect();
            }
            if (type == typeof(SpriteFont))
            {
                return new SpriteFont();
            }
            throw new ContentLoadException("Error loading \"" + assetName + "\". Cannot load " + type.Name + " assets.");
        }

        /// <summary>
        /// A WAV's length: the size of its data chunk over the byte rate in its fmt chunk.
        /// </summary>
        static TimeSpan ReadWaveDuration(string file)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                reader.ReadBytes(12);
                int byteRate = 0;
                while (true)
                {
                    string chunk = new string(reader.ReadChars(4));
                    int size = reader.ReadInt32();
                    if (chunk == "fmt ")
                    {
                        byte[] format = reader.ReadBytes(size);
                        byteRate = BitConverter.ToInt32(format, 8);
                    }
                    else if (chunk == "data")
                    {
                        return TimeSpan.FromTicks(TimeSpan.TicksPerSecond * size / byteRate);
                    }
                    else
                    {
                        reader.ReadBytes(size);
                    }
                }
            }
        }
    }

    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message)
            : base(message)
        {
        }
    }
}
