// Stand-in for XNA Game Studio 3.1, which can't be had here: common float constants and helpers.
// Only the members that the game calls; plain float arithmetic, nothing to hand on.

using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Float constants and small helpers for angles and interpolation.
    /// </summary>
    public static class MathHelper
    {
        public const float Pi = (float)Math.PI;
        public const float PiOver2 = (float)(Math.PI / 2.0);
        public const float PiOver4 = (float)(Math.PI / 4.0);

        /// <summary>
        /// Restricts value to the range [min, max].
        /// </summary>
        public static float Clamp(float value, float min, float max)
        {
            if (value > max)
            {
                return max;
            }
            if (value < min)
            {
                return min;
            }
            return value;
        }

        public static float ToRadians(float degrees)
        {
            return degrees * (Pi / 180f);
        }

        /// <summary>
        /// Linear interpolation: value1 at amount 0, value2 at amount 1.
        /// </summary>
        public static float Lerp(float value1, float value2, float amount)
        {
            return value1 + (value2 - value1) * amount;
        }
    }
}
