using System;
using System.Collections;
using Microsoft.Xna.Framework;
using Xunit;

namespace GT2FlightSim.Tests
{
    public class LoadingTests
    {
        /// <summary>
        /// Steers and fires through the loading mini-game without pressing Start. By frame 180
        /// the first shot (frame 30) has had its 150 frames and is gone; the others show their
        /// cooldowns in their lifetimes left.
        /// </summary>
        [Fact]
        public void StickTurnsAndSpeedsTheShipAndAAndXFireWithCooldownsUntilTheirLifetimeEnds()
        {
            float angle = 0f;
            float speed = 0f;
            Vector2 position = Vector2.Zero;
            IList shots = null;
            GameDriver.Run(
                "29 Buttons.LeftThumbstickRight Buttons.LeftThumbstickUp\n" +   // frames 1-29
                "1 Buttons.A\n" +                                                // 30: a shot
                "20 Buttons.A Buttons.X\n" +                                     // 31-50
                "12 Buttons.X\n" +                                               // 51-62
                "118\n",                                                         // 63-180
                delegate(Game1 game) { GameDriver.Set(game, "GameState", 1); },
                delegate(Game1 game)
                {
                    angle = GameDriver.Get<float>(game, "LoadShipAngle");
                    speed = GameDriver.Get<float>(game, "speedLoad");
                    position = GameDriver.Get<Vector2>(game, "LoadShipPosition");
                    shots = GameDriver.Get<IList>(game, "ShotList");
                });

            // Right turns 0.02 a frame from -0.1 (the angle may jump from 0 to 2 pi on the way),
            // up speeds 0.04 a frame from -0.2, and the ship moves by speedLoad along its heading.
            Assert.Equal(-0.1 + 29 * 0.02, Math.IEEERemainder(angle, 2 * Math.PI), 4);
            Assert.Equal(-0.2f - 29 * 0.04f, speed, 4);
            Vector2 expected = new Vector2(400f, 400f);
            float a = -0.1f;
            float s = -0.2f;
            for (int frame = 1; frame <= 180; frame++)
            {
                if (frame <= 29)
                {
                    a += 0.02f;
                    s -= 0.04f;
                }
                expected += new Vector2((float)Math.Cos(a), (float)Math.Sin(a)) * s;
            }
            Assert.Equal(expected.X, position.X, 1);
            Assert.Equal(expected.Y, position.Y, 1);

            // Fired at 31 (X), 34, 38, 42, 46, 50 (A) and 62 (X): lifetime left is 150 less the
            // frames since. The frame-30 shot ran out this frame, and removing it skips no update.
            string left = "";
            foreach (object shot in shots)
            {
                left += GameDriver.Get<int>(shot, "Type") + ":" + GameDriver.Get<int>(shot, "lifeTime") + " ";
            }
            Assert.Matches("^2:0 1:3 1:7 1:11 1:15 1:19 2:31 $", left);
        }
    }
}
