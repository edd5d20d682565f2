// Stand-in for XNA Game Studio 3.1, which can't be had here: the keyboard gives the input
// script's keys.

using System;

namespace Microsoft.Xna.Framework.Input
{
    public static class Keyboard
    {
        public static KeyboardState GetState()
        {
            return InputScript.KeyboardState;
        }
    }

    /// <summary>
    /// The keys held down in one reading.
    /// </summary>
    public struct KeyboardState
    {
        Keys[] pressedKeys;

        public KeyboardState(params Keys[] keys)
        {
            pressedKeys = keys;
        }

        public bool IsKeyDown(Keys key)
        {
            return pressedKeys != null && Array.IndexOf(pressedKeys, key) >= 0;
        }
    }
}
