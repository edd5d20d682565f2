/*
 * Checks Game1's CheckInput, which reports whether a control has just been pressed. Each case
 * writes lastState and currentState through GameDriver and then calls it for one control. Buttons
 * and the d-pad, the two triggers and the eight stick directions each get cases for a fresh press,
 * a hold, a release and input on another control. Trigger and Stick build gamepad states with only
 * one trigger or stick set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GT2FlightSim.Tests
{
    public class InputTests
    {
        static readonly Vector2 Centre = Vector2.Zero;

        /// <summary>
        /// Buttons and the d-pad: only released to pressed counts, and only for that control.
        /// Triggers: pressed above 0.1. Stick directions: any push that way, from an axis that was
        /// exactly 0 last frame.
        /// </summary>
        [Fact]
        public void CheckInputIsTrueOnlyOnTheFrameAControlGoesFromReleasedToPressed()
        {
            Game1 game = GameDriver.Loaded();
            GamePadState none = new GamePadState(Centre, Centre, 0f, 0f);

            Buttons[] buttons = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.Start, Buttons.LeftShoulder,
                Buttons.RightShoulder, Buttons.LeftStick, Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight };
            // All the tested buttons are ORed into one flag set, so others can hold every button
            // but the one under test.
            Buttons all = 0;
            foreach (Buttons button in buttons)
            {
                all |= button;
            }
            foreach (Buttons button in buttons)
            {
                GamePadState down = new GamePadState(Centre, Centre, 0f, 0f, button);
                GamePadState others = new GamePadState(Centre, Centre, 0f, 0f, all & ~button);
                Assert.True(Edge(game, button, none, down), button + " pressed");
                Assert.False(Edge(game, button, down, down), button + " held");
                Assert.False(Edge(game, button, down, none), button + " released");
                // Every other button going down at once must not count as a press of this one.
                Assert.False(Edge(game, button, none, others), button + " for the others");
            }

            foreach (bool right in new bool[] { false, true })
            {
                Buttons trigger = right ? Buttons.RightTrigger : Buttons.LeftTrigger;
                // 0.15 counts, and so does a move to 1 from 0.05, so 0.05 still counts as
                // released; exactly 0.1 is not a press.
                Assert.True(Edge(game, trigger, Trigger(right, 0f), Trigger(right, 0.15f)), trigger + " past 0.1");
                Assert.True(Edge(game, trigger, Trigger(right, 0.05f), Trigger(right, 1f)), trigger + " from 0.05");
                Assert.False(Edge(game, trigger, Trigger(right, 0f), Trigger(right, 0.1f)), trigger + " at 0.1");
                Assert.False(Edge(game, trigger, Trigger(right, 0.5f), Trigger(right, 1f)), trigger + " held");
                Assert.False(Edge(game, trigger, Trigger(right, 1f), Trigger(right, 0f)), trigger + " released");
                Assert.False(Edge(game, trigger, Trigger(!right, 0f), Trigger(!right, 1f)), trigger + " for the other");
            }

            Buttons[] directions = { Buttons.LeftThumbstickUp, Buttons.LeftThumbstickDown, Buttons.LeftThumbstickLeft,
                Buttons.LeftThumbstickRight, Buttons.RightThumbstickUp, Buttons.RightThumbstickDown,
                Buttons.RightThumbstickLeft, Buttons.RightThumbstickRight };
            // Up, down, left and right as stick vectors; i % 4 picks one, and i from 4 to 7 uses
            // the right stick.
            Vector2[] ways = { new Vector2(0f, 1f), new Vector2(0f, -1f), new Vector2(-1f, 0f), new Vector2(1f, 0f) };
            for (int i = 0; i < directions.Length; i++)
            {
                Buttons direction = directions[i];
                bool right = i >= 4;
                Vector2 way = ways[i % 4];
                Assert.True(Edge(game, direction, Stick(right, Centre), Stick(right, way)), direction + " pushed");
                // A tenth of a push counts as much as a full one.
                Assert.True(Edge(game, direction, Stick(right, Centre), Stick(right, way * 0.1f)), direction + " nudged");
                Assert.False(Edge(game, direction, Stick(right, way), Stick(right, way)), direction + " held");
                Assert.False(Edge(game, direction, Stick(right, way * 0.05f), Stick(right, way)), direction + " from off 0");
                Assert.False(Edge(game, direction, Stick(right, way * -1f), Stick(right, way)), direction + " from the other way");
                Assert.False(Edge(game, direction, Stick(right, Centre), Stick(right, way * -1f)), direction + " the other way");
                // Swapping X and Y moves the push onto the other axis, so up (0, 1) becomes right
                // (1, 0).
                Assert.False(Edge(game, direction, Stick(right, Centre), Stick(right, new Vector2(way.Y, way.X))), direction + " across");
                Assert.False(Edge(game, direction, Stick(!right, Centre), Stick(!right, way)), direction + " on the other stick");
            }
        }

        static bool Edge(Game1 game, Buttons control, GamePadState last, GamePadState current)
        {
            // Both states are set before each call, so no case depends on the ones before it.
            GameDriver.Set(game, "lastState", last);
            GameDriver.Set(game, "currentState", current);
            return (bool)GameDriver.Call(game, "CheckInput", control);
        }

        static GamePadState Trigger(bool right, float value)
        {
            // The GamePadState arguments are left stick, right stick, left trigger and right
            // trigger, and only the chosen trigger gets the value.
            return right ? new GamePadState(Centre, Centre, 0f, value) : new GamePadState(Centre, Centre, value, 0f);
        }

        static GamePadState Stick(bool right, Vector2 value)
        {
            // Only the chosen stick moves; the other stays centred.
            return right ? new GamePadState(Centre, value, 0f, 0f) : new GamePadState(value, Centre, 0f, 0f);
        }
    }
}
