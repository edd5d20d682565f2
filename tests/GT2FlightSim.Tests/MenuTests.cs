using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GT2FlightSim.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// From the loading screen (GameState 1), holds Start through loading and the transition:
        /// LoadMain takes well under 90 frames and the transition about 326, so the menu is up by
        /// frame 420.
        /// </summary>
        internal const string ToMenu = "420 Buttons.Start\n";

        internal static void SkipIntro(Game1 game)
        {
            GameDriver.Set(game, "GameState", 1);
        }

        /// <summary>
        /// The printed frames that contain every one of parts.
        /// </summary>
        internal static List<string> Frames(string printed, params string[] parts)
        {
            List<string> found = new List<string>();
            foreach (string line in printed.Replace("\r", "").Split('\n'))
            {
                bool all = line.StartsWith("frame ");
                foreach (string part in parts)
                {
                    all = all && line.Contains(part);
                }
                if (all)
                {
                    found.Add(line);
                }
            }
            return found;
        }

        [Fact]
        public void UpAndDownWrapOverTheFourEntriesAndAOpensTheChosenOne()
        {
            int selection = -1;
            int state = -1;
            int next = -1;
            string printed = GameDriver.Run(ToMenu +
                "1 Buttons.DPadUp\n1\n" +                   // 0 wraps up to 3, Exit
                "1 Buttons.DPadDown\n1\n" +                 // 3 wraps down to 0
                "1 Buttons.LeftThumbstickDown\n1\n" +       // 1
                "1 Buttons.RightThumbstickDown\n1\n" +      // 2, Credits
                "1 Buttons.A\n2\n",
                SkipIntro,
                delegate(Game1 game)
                {
                    selection = GameDriver.Get<int>(game, "menuSelection");
                    state = GameDriver.Get<int>(game, "GameState");
                    next = GameDriver.Get<int>(game, "TransitionNextState");
                });

            Assert.Contains("[MenuBackground] \"Start Simulation\" \"Buy Full Version\" \"Credits\" \"Exit\" [selectionIcon]",
                Frames(printed, "[MenuBackground]")[0]);
            Assert.Equal(2, selection);
            Assert.Equal(5, state);
            Assert.Equal(4, next);
        }

        /// <summary>
        /// Nobody is signed in, so Buy Full Version on the menu and X on the trial quit screen
        /// show the sign-in notice, and A closes it (without quitting). Out of trial mode the
        /// menu entry reads Full Version Activated Enjoy!.
        /// </summary>
        [Fact]
        public void BuyShowsTheSignInNoticeUntilAAndTheEntryFollowsTrialMode()
        {
            bool signIn = true;
            bool quitScreen = false;
            string printed = GameDriver.Run(ToMenu +
                "1 Buttons.DPadDown\n" +
                "1 Buttons.A\n" +                           // Buy Full Version
                "60\n" +
                "1 Buttons.A\n" +                           // closes the notice
                "1 Buttons.DPadDown\n1\n1 Buttons.DPadDown\n" +
                "1 Buttons.A\n" +                           // Exit: the quit screen
                "1 Buttons.X\n" +                           // buy from the quit screen
                "60\n" +
                "1 Buttons.A\n2\n",                         // closes the notice again
                SkipIntro,
                delegate(Game1 game)
                {
                    signIn = GameDriver.Get<bool>(game, "ShowSignIn");
                    quitScreen = GameDriver.Get<bool>(game, "ShowQuitScreen");
                });

            Assert.Single(Frames(printed, "\"Buy Full Version\"", "[selectionIcon] [SignIn]"));
            Assert.Single(Frames(printed, "[selectionIcon] [QuitScreen1] [SignIn]"));
            Assert.False(signIn);
            Assert.True(quitScreen);
            Assert.DoesNotContain("exit at frame", printed);

            try
            {
                printed = GameDriver.Run(ToMenu, delegate(Game1 game)
                {
                    Guide.SimulateTrialMode = false;
                    SkipIntro(game);
                }, null);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
            Assert.NotEmpty(Frames(printed, "[MenuBackground] \"Start Simulation\" \"Full Version Activated Enjoy!\" \"Credits\""));
            Assert.DoesNotContain("Buy Full Version", printed);
        }

        /// <summary>
        /// Credits opens through the transition; B there starts the transition back to the
        /// menu, and so does A (tried on the same game once the run is over).
        /// </summary>
        [Fact]
        public void CreditsShowsTheCreditScreenAndAOrBGoesBackToTheMenu()
        {
            int[] afterB = null;
            int[] afterA = null;
            string printed = GameDriver.Run(ToMenu +
                "1 Buttons.DPadDown\n1\n1 Buttons.DPadDown\n" +
                "1 Buttons.A\n" +                           // Credits, through the transition
                "360\n" +
                "1 Buttons.B\n2\n",
                SkipIntro,
                delegate(Game1 game)
                {
                    afterB = States(game);
                    GameDriver.Set(game, "GameState", 4);
                    GameDriver.Set(game, "TransitionNextState", 0);
                    GameDriver.Set(game, "lastState", new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 0f));
                    GameDriver.Set(game, "currentState", new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 0f, Buttons.A));
                    GameDriver.Call(game, "UpdateCredits");
                    afterA = States(game);
                });

            List<string> credits = Frames(printed, "[CreditScreen]");
            Assert.EndsWith(": [Cloudloop] [CreditScreen]", credits[credits.Count - 1]);
            Assert.Equal(new int[] { 5, 4, 2 }, afterB);
            Assert.Equal(new int[] { 5, 4, 2 }, afterA);
        }

        /// <summary>
        /// GameState, the transition's last state and its next state.
        /// </summary>
        static int[] States(Game1 game)
        {
            return new int[] { GameDriver.Get<int>(game, "GameState"), GameDriver.Get<int>(game, "TransitionLastState"),
                GameDriver.Get<int>(game, "TransitionNextState") };
        }

        /// <summary>
        /// Exit opens the quit screen; B closes it, so the next A opens it again and only the A
        /// after that (frame 486) ends the game.
        /// </summary>
        [Fact]
        public void ExitOpensTheQuitScreenWhereBGoesBackAndAEndsTheGame()
        {
            string printed = GameDriver.Run(ToMenu +
                "1 Buttons.DPadUp\n" +                      // 421: Exit
                "1 Buttons.A\n" +                           // 422: the quit screen
                "60\n" +
                "1 Buttons.B\n" +                           // 483: back to the menu
                "1 Buttons.A\n1\n" +                        // 484: the quit screen again
                "1 Buttons.A\n" +                           // 486: quits
                "60\n",
                SkipIntro, null);

            Assert.Single(Frames(printed, "[selectionIcon] [QuitScreen1]"));
            Assert.EndsWith("exit at frame 486\n", printed.Replace("\r", ""));
        }
    }
}
