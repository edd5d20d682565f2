// Stand-in for XNA Game Studio 3.1, which can't be had here: the input devices are fed from a
// script on standard input.

using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Reads the script a line at a time. Each line is "N token..." and holds those controls for
    /// N frames. A token is Buttons.name or Keys.name; the stick directions put that axis at +1
    /// or -1 and the triggers at 1. Blank lines and lines starting with # are skipped.
    /// </summary>
    internal static class InputScript
    {
        static TextReader reader;
        static int framesLeft;
        static GamePadState heldPad;
        static List<Keys> heldKeys;

        internal static GamePadState GamePadState = new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 0f);
        internal static KeyboardState KeyboardState = new KeyboardState(new Keys[0]);

        internal static void Begin(TextReader script)
        {
            reader = script;
            framesLeft = 0;
            GamePadState = new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 0f);
            KeyboardState = new KeyboardState(new Keys[0]);
        }

        /// <summary>
        /// Moves the devices on to the next frame's controls; false once the script has ended,
        /// and the controls are then released.
        /// </summary>
        internal static bool NextFrame()
        {
            while (framesLeft == 0)
            {
                string line = reader.ReadLine();
                if (line == null)
                {
                    Begin(reader);
                    return false;
                }
                line = line.Trim();
                if (line.Length > 0 && !line.StartsWith("#"))
                {
                    Parse(line);
                }
            }
            framesLeft--;
            GamePadState = heldPad;
            KeyboardState = new KeyboardState(heldKeys.ToArray());
            return true;
        }

        static void Parse(string line)
        {
            string[] tokens = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            framesLeft = int.Parse(tokens[0]);
            Vector2 left = Vector2.Zero;
            Vector2 right = Vector2.Zero;
            float leftTrigger = 0f;
            float rightTrigger = 0f;
            List<Buttons> buttons = new List<Buttons>();
            heldKeys = new List<Keys>();
            for (int i = 1; i < tokens.Length; i++)
            {
                if (tokens[i].StartsWith("Keys."))
                {
                    heldKeys.Add((Keys)Enum.Parse(typeof(Keys), tokens[i].Substring(5)));
                    continue;
                }
                if (!tokens[i].StartsWith("Buttons."))
                {
                    throw new FormatException("Input script: unknown token " + tokens[i] + " in: " + line);
                }
                Buttons button = (Buttons)Enum.Parse(typeof(Buttons), tokens[i].Substring(8));
                switch (button)
                {
                    case Buttons.LeftThumbstickUp: left.Y = 1f; break;
                    case Buttons.LeftThumbstickDown: left.Y = -1f; break;
                    case Buttons.LeftThumbstickLeft: left.X = -1f; break;
                    case Buttons.LeftThumbstickRight: left.X = 1f; break;
                    case Buttons.RightThumbstickUp: right.Y = 1f; break;
                    case Buttons.RightThumbstickDown: right.Y = -1f; break;
                    case Buttons.RightThumbstickLeft: right.X = -1f; break;
                    case Buttons.RightThumbstickRight: right.X = 1f; break;
                    case Buttons.LeftTrigger: leftTrigger = 1f; break;
                    case Buttons.RightTrigger: rightTrigger = 1f; break;
                    default: buttons.Add(button); break;
                }
            }
            heldPad = new GamePadState(left, right, leftTrigger, rightTrigger, buttons.ToArray());
        }
    }
}
