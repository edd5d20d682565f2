// Stand-in for XNA Game Studio 3.1, which can't be had here: one reading of a game pad.

using System;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// One reading of a game pad: buttons, d-pad, sticks and triggers. The default reading is of
    /// a pad that is not connected.
    /// </summary>
    public struct GamePadState
    {
        Buttons buttons;
        GamePadThumbSticks thumbSticks;
        GamePadTriggers triggers;
        bool isConnected;

        /// <summary>
        /// A connected pad's reading. The sticks' directions and the triggers also count as the
        /// matching buttons when pushed past a quarter of their travel.
        /// </summary>
        public GamePadState(Vector2 leftThumbStick, Vector2 rightThumbStick, float leftTrigger, float rightTrigger, params Buttons[] buttons)
        {
            this.buttons = 0;
            foreach (Buttons button in buttons)
            {
                this.buttons |= button;
            }
            this.buttons |= Direction(leftThumbStick, Input.Buttons.LeftThumbstickLeft, Input.Buttons.LeftThumbstickRight, Input.Buttons.LeftThumbstickDown, Input.Buttons.LeftThumbstickUp);
            this.buttons |= Direction(rightThumbStick, Input.Buttons.RightThumbstickLeft, Input.Buttons.RightThumbstickRight, Input.Buttons.RightThumbstickDown, Input.Buttons.RightThumbstickUp);
            if (leftTrigger > 0.25f)
            {
                this.buttons |= Input.Buttons.LeftTrigger;
            }
            if (rightTrigger > 0.25f)
            {
                this.buttons |= Input.Buttons.RightTrigger;
            }
            thumbSticks = new GamePadThumbSticks(leftThumbStick, rightThumbStick);
            triggers = new GamePadTriggers(leftTrigger, rightTrigger);
            isConnected = true;
        }

        static Buttons Direction(Vector2 stick, Buttons left, Buttons right, Buttons down, Buttons up)
        {
            Buttons pushed = 0;
            if (stick.X < -0.25f)
            {
                pushed |= left;
            }
            if (stick.X > 0.25f)
            {
                pushed |= right;
            }
            if (stick.Y < -0.25f)
            {
                pushed |= down;
            }
            if (stick.Y > 0.25f)
            {
                pushed |= up;
            }
            return pushed;
        }

        public bool IsConnected
        {
            get { return isConnected; }
        }

        public GamePadButtons Buttons
        {
            get { return new GamePadButtons(buttons); }
        }

        public GamePadDPad DPad
        {
            get { return new GamePadDPad(buttons); }
        }

        public GamePadThumbSticks ThumbSticks
        {
            get { return thumbSticks; }
        }

        public GamePadTriggers Triggers
        {
            get { return triggers; }
        }

        public bool IsButtonDown(Buttons button)
        {
            return (buttons & button) == button;
        }
    }

    /// <summary>
    /// The face, shoulder, stick and menu buttons of a reading.
    /// </summary>
    public struct GamePadButtons
    {
        Buttons buttons;

        internal GamePadButtons(Buttons buttons)
        {
            this.buttons = buttons;
        }

        ButtonState Get(Buttons button)
        {
            return (buttons & button) == button ? ButtonState.Pressed : ButtonState.Released;
        }

        public ButtonState A { get { return Get(Input.Buttons.A); } }
        public ButtonState B { get { return Get(Input.Buttons.B); } }
        public ButtonState X { get { return Get(Input.Buttons.X); } }
        public ButtonState Y { get { return Get(Input.Buttons.Y); } }
        public ButtonState Back { get { return Get(Input.Buttons.Back); } }
        public ButtonState Start { get { return Get(Input.Buttons.Start); } }
        public ButtonState LeftShoulder { get { return Get(Input.Buttons.LeftShoulder); } }
        public ButtonState RightShoulder { get { return Get(Input.Buttons.RightShoulder); } }
        public ButtonState LeftStick { get { return Get(Input.Buttons.LeftStick); } }
    }

    /// <summary>
    /// The d-pad of a reading.
    /// </summary>
    public struct GamePadDPad
    {
        Buttons buttons;

        internal GamePadDPad(Buttons buttons)
        {
            this.buttons = buttons;
        }

        ButtonState Get(Buttons button)
        {
            return (buttons & button) == button ? ButtonState.Pressed : ButtonState.Released;
        }

        public ButtonState Up { get { return Get(Buttons.DPadUp); } }
        public ButtonState Down { get { return Get(Buttons.DPadDown); } }
        public ButtonState Left { get { return Get(Buttons.DPadLeft); } }
        public ButtonState Right { get { return Get(Buttons.DPadRight); } }
    }

    /// <summary>
    /// The two sticks of a reading, each axis from -1 to 1, up positive.
    /// </summary>
    public struct GamePadThumbSticks
    {
        Vector2 left;
        Vector2 right;

        public GamePadThumbSticks(Vector2 leftThumbstick, Vector2 rightThumbstick)
        {
            left = leftThumbstick;
            right = rightThumbstick;
        }

        public Vector2 Left { get { return left; } }
        public Vector2 Right { get { return right; } }
    }

    /// <summary>
    /// The two triggers of a reading, from 0 to 1.
    /// </summary>
    public struct GamePadTriggers
    {
        float left;
        float right;

        public GamePadTriggers(float leftTrigger, float rightTrigger)
        {
            left = leftTrigger;
            right = rightTrigger;
        }

        public float Left { get { return left; } }
        public float Right { get { return right; } }
    }
}
