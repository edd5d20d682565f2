using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GT2FlightSim.Tests
{
    public class PauseTests
    {
        /// <summary>
        /// Start Simulation's transition ends on the pause screen. X then cycles ship 1 (the
        /// prop) to 2 and 0, both LOCKED in trial mode so A stays paused; Y swaps the control
        /// scheme; back on ship 1 A flies, Start pauses again and B goes to the menu.
        /// </summary>
        [Fact]
        public void PauseScreenCyclesShipsSwapsControlsFliesOnlyTheUnlockedShipAndBGoesToTheMenu()
        {
            int[] state = null;
            string printed = GameDriver.Run(MenuTests.ToMenu +
                "1 Buttons.A\n" +                           // 421: Start Simulation
                "330\n" +                                   // flight, paused, from about 744
                "1 Buttons.X\n1 Buttons.A\n" +              // 752: ship 2; A stays paused
                "66\n" +                                    // prints frame 780
                "1 Buttons.X\n1 Buttons.Y\n1 Buttons.A\n" + // 820: ship 0; the other scheme
                "58\n" +                                    // prints 840
                "1 Buttons.X\n1 Buttons.A\n" +              // 881: ship 1; flies
                "60\n" +                                    // prints 900
                "1 Buttons.Start\n1 Buttons.B\n1\n",        // 943: pauses; B: the menu
                MenuTests.SkipIntro,
                delegate(Game1 game)
                {
                    state = new int[] { GameDriver.Get<int>(game, "GameState"), GameDriver.Get<int>(game, "shipSelection") };
                });

            List<string> prop = MenuTests.Frames(printed, "[PauseBackground] [PropInfo]");
            Assert.NotEmpty(prop);
            Assert.DoesNotContain("LOCKED", string.Join("\n", prop.ToArray()));
            Assert.Single(MenuTests.Frames(printed, "[PauseBackground] [A10Info] \"LOCKED\""));
            Assert.Single(MenuTests.Frames(printed, "[PauseBackground2] [JetInfo] \"LOCKED\""));
            List<string> frames = MenuTests.Frames(printed);
            string flying = frames[frames.Count - 1];
            Assert.StartsWith("frame 900:", flying);
            Assert.DoesNotContain("[PauseBackground", flying);
            Assert.Contains("[GlassPanel]", flying);
            Assert.Equal(new int[] { 2, 1 }, state);
        }

        /// <summary>
        /// Start and Back resume flight from the pause screen as A does, and a later press
        /// pauses again.
        /// </summary>
        [Fact]
        public void StartAndBackResumeFlightFromThePauseScreen()
        {
            Game1 game = GameDriver.Loaded();
            foreach (Buttons button in new Buttons[] { Buttons.Start, Buttons.Back })
            {
                GameDriver.Set(game, "pause", true);
                GameDriver.Press(game, button);
                GameDriver.Call(game, "UpdateGame", GameDriver.Frame(1));
                Assert.False(GameDriver.Get<bool>(game, "pause"));
                GameDriver.Press(game, button);
                GameDriver.Call(game, "UpdateGame", GameDriver.Frame(2));
                Assert.True(GameDriver.Get<bool>(game, "pause"));
            }
        }
    }
}
