// Stand-in for XNA Game Studio 3.1, which can't be had here: the controller's buttons, including
// the stick directions and triggers read as buttons.

using System;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// The game pad's buttons, as flags.
    /// </summary>
    [Flags]
    public enum Buttons
    {
        A = 1,
        B = 1 << 1,
        X = 1 << 2,
        Y = 1 << 3,
        Back = 1 << 4,
        Start = 1 << 5,
        LeftShoulder = 1 << 6,
        RightShoulder = 1 << 7,
        LeftStick = 1 << 8,
        DPadUp = 1 << 9,
        DPadDown = 1 << 10,
        DPadLeft = 1 << 11,
        DPadRight = 1 << 12,
        LeftTrigger = 1 << 13,
        RightTrigger = 1 << 14,
        LeftThumbstickUp = 1 << 15,
        LeftThumbstickDown = 1 << 16,
        LeftThumbstickLeft = 1 << 17,
        LeftThumbstickRight = 1 << 18,
        RightThumbstickUp = 1 << 19,
        RightThumbstickDown = 1 << 20,
        RightThumbstickLeft = 1 << 21,
        RightThumbstickRight = 1 << 22
    }

    public enum ButtonState
    {
        Released,
        Pressed
    }
}
