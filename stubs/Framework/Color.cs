// Stand-in for XNA Game Studio 3.1, which can't be had here: an 8-bit RGBA color.
// Only the members that the game calls.

using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A color with 8-bit red, green, blue and alpha; compares by value.
    /// </summary>
    public struct Color
    {
        private byte r;
        private byte g;
        private byte b;
        private byte a;

        public Color(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// An opaque color from components in 0..1, clamped and scaled to 0..255.
        /// </summary>
        public Color(Vector3 rgb)
        {
            r = (byte)MathF.Round(MathHelper.Clamp(rgb.X, 0f, 1f) * 255f);
            g = (byte)MathF.Round(MathHelper.Clamp(rgb.Y, 0f, 1f) * 255f);
            b = (byte)MathF.Round(MathHelper.Clamp(rgb.Z, 0f, 1f) * 255f);
            a = 255;
        }

        public byte R
        {
            get
            {
                return r;
            }
        }

        public byte G
        {
            get
            {
                return g;
            }
        }

        public byte B
        {
            get
            {
                return b;
            }
        }

        public byte A
        {
            get
            {
                return a;
            }
        }

        public static Color White
        {
            get
            {
                return new Color(255, 255, 255, 255);
            }
        }

        public static Color Black
        {
            get
            {
                return new Color(0, 0, 0, 255);
            }
        }

        public static Color Red
        {
            get
            {
                return new Color(255, 0, 0, 255);
            }
        }

        public static Color Green
        {
            get
            {
                return new Color(0, 128, 0, 255);
            }
        }

        public static Color SkyBlue
        {
            get
            {
                return new Color(135, 206, 235, 255);
            }
        }

        public static Color LightBlue
        {
            get
            {
                return new Color(173, 216, 230, 255);
            }
        }
    }
}
