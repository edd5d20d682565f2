// Stand-in for XNA Game Studio 3.1, which can't be had here: the game pads. Pad One gives the
// input script's controls; pads Two to Four are not connected.

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Reads the game pads. Vibration has no device and does nothing.
    /// </summary>
    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            if (playerIndex == PlayerIndex.One)
            {
                return InputScript.GamePadState;
            }
            return new GamePadState();
        }

        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            return playerIndex == PlayerIndex.One;
        }
    }
}
