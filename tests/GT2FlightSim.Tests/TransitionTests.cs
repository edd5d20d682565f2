using Xunit;

namespace GT2FlightSim.Tests
{
    public class TransitionTests
    {
        /// <summary>
        /// The loading screen's transition to the menu, one printed frame at least of each step:
        /// the F-22 brings the bomb (about 83 frames), the explosion plays over the old screen
        /// (160 frames) and then over the new one (80); one last frame of the F-22 over the new
        /// screen, and then the menu alone.
        /// </summary>
        [Fact]
        public void TheBombF22AndExplosionPlayOverTheOldScreenThenTheNextScreenFollows()
        {
            int state = -1;
            string printed = GameDriver.Run(MenuTests.ToMenu + "60\n", MenuTests.SkipIntro,
                delegate(Game1 game) { state = GameDriver.Get<int>(game, "GameState"); });

            string loading = " [LoadingScreen] [LeftStickWobble]";
            string menu = " [MenuBackground] \"Start Simulation\" \"Buy Full Version\" \"Credits\" \"Exit\" [selectionIcon]";
            string[] steps = { loading, loading + " [Bomb] [F-22]", loading + " [Bomb] [F-22] [ExplosionTexture]",
                menu + " [Bomb] [F-22] [ExplosionTexture]", menu + " [Bomb] [F-22]", menu };
            int[] seen = new int[steps.Length];
            int step = 0;
            foreach (string frame in MenuTests.Frames(printed))
            {
                while (step < steps.Length && !frame.EndsWith(steps[step]))
                {
                    step++;
                }
                Assert.True(step < steps.Length, "out of order: " + frame);
                seen[step]++;
            }
            Assert.InRange(seen[1], 1, 2);
            Assert.InRange(seen[2], 2, 3);
            Assert.InRange(seen[3], 1, 2);
            Assert.NotEqual(0, seen[5]);
            Assert.Equal(2, state);
        }
    }
}
