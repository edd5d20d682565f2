/*
 * Tests Game1's achievements on a loaded game through GameDriver, which reads and writes the
 * game's members and calls its methods by name. The tests set the flight state directly, such as
 * position, altitude, speed and Rolling. They then run CheckCollisions or UpdateAchievements and
 * check GameDone, the achievement points, along with fuel, missiles, the ring list and the banner
 * movie. The panel test instead plays a scripted input run. Earned wraps one UpdateAchievements
 * call in the checks that every new achievement must pass.
 */
using System.Collections.Generic;
using System.Text;
using GT2FlightSim;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using WelleLix;
using Xunit;

namespace GT2FlightSim.Tests
{
    public class AchievementTests
    {
        [Fact]
        public void EachRingGivesFuelAndMissilesAndIsReplacedAndTwentyFiveGiveTheAchievement()
        {
            Game1 game = GameDriver.Loaded();
            List<BoundingSphere> rings = GameDriver.Get<List<BoundingSphere>>(game, "RingList");
            // Rings 1 to 12 are flown with the loaded ship, which gets 5 missiles a ring; from
            // ring 13 on, ship 2 gets 10.
            for (int ring = 1; ring <= 25; ring++)
            {
                if (ring == 13)
                {
                    GameDriver.Set(game, "shipSelection", 2);
                }
                BoundingSphere through = rings[0];
                float fuel = GameDriver.Get<float>(game, "GasRemaining");
                int missiles = GameDriver.Get<int>(game, "MissilesRemaining");
                // One unit along +Z from the centre of the first listed ring is close enough to
                // count as flying through it.
                GameDriver.Set(game, "xwingPosition", through.Center + new Vector3(0f, 0f, 1f));
                GameDriver.Call(game, "CheckCollisions");
                GameDriver.Call(game, "UpdateAchievements");
                Assert.Equal(fuel + 2000f, GameDriver.Get<float>(game, "GasRemaining"));
                Assert.Equal(missiles + (ring < 13 ? 5 : 10), GameDriver.Get<int>(game, "MissilesRemaining"));
                // The list stays at ten: the flown ring is removed and a new one is appended last,
                // at X 50 to 461 and Z -461 to -50.
                Assert.Equal(10, rings.Count);
                Assert.DoesNotContain(through, rings);
                Vector3 added = rings[9].Center;
                Assert.InRange(added.X, 50f, 461f);
                Assert.InRange(added.Z, -461f, -50f);
                // AllRingsFlown turns true on the 25th ring and not before.
                Assert.Equal(ring == 25, GameDriver.Get<bool>(game, "AllRingsFlown"));
            }
            // Twenty-five rings alone bring the points to 20.
            Assert.Equal(20f, GameDriver.Get<float>(game, "GameDone"));
        }

        [Fact]
        public void LowFlyingTopSpeedHeightAndLandingEachShowTheBannerOnceAndAllAchievementsFillTheBar()
        {
            Game1 game = GameDriver.Loaded();
            // 30 seconds under 60 ft above 150 MPH; a frame at 60 ft starts the count again.
            Fly(game, 59f, 151f, false);
            // At 60 frames a second, 30 seconds is 1800 calls; neither run of 1800 earns it, and
            // without the 60 ft frame between them 3601 frames would have passed.
            for (int frame = 0; frame < 1800; frame++)
            {
                GameDriver.Call(game, "UpdateAchievements");
            }
            Fly(game, 60f, 151f, false);
            GameDriver.Call(game, "UpdateAchievements");
            Fly(game, 59f, 151f, false);
            for (int frame = 0; frame < 1800; frame++)
            {
                GameDriver.Call(game, "UpdateAchievements");
            }
            Assert.Equal(0f, GameDriver.Get<float>(game, "GameDone"));
            // The 1801st frame in a row under 60 ft earns the 20 points.
            Earned(game, 20f);
            // Over the prop plane's top speed of 360 MPH.
            Fly(game, 59f, 360f, false);
            Earned(game, 20f);
            // 360 MPH adds nothing and 361 does, so the speed must be strictly above the limit.
            Fly(game, 59f, 361f, false);
            Earned(game, 40f);
            // Over 1000 ft; higher and faster later earns neither again.
            Fly(game, 1000f, 361f, false);
            Earned(game, 40f);
            // 1001 ft adds 10 points; 1002 ft at 362 MPH then adds none, so each achievement pays
            // only once.
            Fly(game, 1001f, 361f, false);
            Earned(game, 50f);
            Fly(game, 1002f, 362f, false);
            Earned(game, 50f);
            // Rolling under 25 MPH after that climb.
            Fly(game, 0f, 25f, true);
            Earned(game, 50f);
            // At 24 MPH while Rolling, the landing adds 20 points; 25 MPH does not.
            Fly(game, 0f, 24f, true);
            Earned(game, 70f);
            // Rings, targets and drones bring the points to 170, a full bar.
            GameDriver.Set(game, "RingsRemain", 0);
            GameDriver.Set(game, "targetList", new List<BoundingSphere>());
            GameDriver.Set(game, "DronesKilled", 25);
            // After these two calls, the emptied ring count, the emptied target list and 25 drones
            // together add the last 100 points.
            GameDriver.Call(game, "UpdateAchievements");
            GameDriver.Call(game, "UpdateAchievements");
            Assert.Equal(170f, GameDriver.Get<float>(game, "GameDone"));
            // At 170 points GameCompleted reads 1, a full bar.
            Assert.Equal(1f, GameDriver.Get<float>(game, "GameCompleted"));
        }

        [Fact]
        public void YAndHHideAndShowTheAchievementPanel()
        {
            StringBuilder script = new StringBuilder();
            // As in FlightTests: in flight by frame 780, then H for one frame.
            for (int frame = 0; frame < 780; frame += 2)
            {
                script.Append("1 Buttons.Start Buttons.A\n1 Buttons.Start\n");
            }
            script.Append("1 Keys.H\n");
            Game1 flown = null;
            // The first delegate sets GameState to 1 on the game, and the second keeps the game
            // for the checks that follow.
            GameDriver.Run(script.ToString(), delegate(Game1 game) { GameDriver.Set(game, "GameState", 1); }, delegate(Game1 game) { flown = game; });
            Assert.False(GameDriver.Get<bool>(flown, "pause"));
            // H on the last frame left the panel hidden and the game unpaused.
            Assert.False(GameDriver.Get<bool>(flown, "showAchievementBox"));

            // Y goes from released in lastState to pressed in currentState and is fed straight to
            // ProcessInput as frame 782, so the panel shows again.
            GameDriver.Set(flown, "lastState", new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 0f));
            GameDriver.Set(flown, "currentState", new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 0f, Buttons.Y));
            GameDriver.Call(flown, "ProcessInput", 0f, GameDriver.Frame(782));
            Assert.True(GameDriver.Get<bool>(flown, "showAchievementBox"));
        }

        static void Fly(Game1 game, float altitude, float airSpeed, bool rolling)
        {
            GameDriver.Set(game, "altitude", altitude);
            GameDriver.Set(game, "AirSpeed", airSpeed);
            GameDriver.Set(game, "Rolling", rolling);
        }

        /// <summary>
        /// A frame of achievements bringing the points to total; a new one plays the banner once.
        /// </summary>
        static void Earned(Game1 game, float total)
        {
            // The banner is read before the update, so the loop passes only if the game restarts
            // this same MovieInstance rather than storing a new one.
            float before = GameDriver.Get<float>(game, "GameDone");
            MovieInstance banner = GameDriver.Get<MovieInstance>(game, "AchevementMovie");
            GameDriver.Call(game, "UpdateAchievements");
            Assert.Equal(total, GameDriver.Get<float>(game, "GameDone"));
            // With no new achievement there is nothing more to check, the banner included.
            if (total == before)
            {
                return;
            }
            // The banner keeps running through 120 DrawMovies frames and is done after them.
            for (int frame = 1; frame <= 120; frame++)
            {
                Assert.False(banner.done);
                GameDriver.Call(game, "DrawMovies", GameDriver.Frame(frame));
            }
            Assert.True(banner.done);
            // A further update neither restarts the banner nor adds the points again.
            GameDriver.Call(game, "UpdateAchievements");
            Assert.True(banner.done);
            Assert.Equal(total, GameDriver.Get<float>(game, "GameDone"));
        }
    }
}
