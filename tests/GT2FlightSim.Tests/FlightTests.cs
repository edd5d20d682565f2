/*
 * Tests flight in Game1 in two ways. One is a scripted input run whose printed HUD lines are
 * checked frame by frame. The other calls UpdateGame directly on a loaded game after setting
 * position, rotation, thrust or fuel by name through GameDriver. The scripted test follows
 * throttle, speed, fuel, altitude, brake and heading; the others cover crashing and the restart,
 * the low fuel warning and the map edge. TouchDown places the plane just over the runway for one
 * frame and reports whether it died, and Read pulls a number with its unit out of a HUD line.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using GT2FlightSim;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace GT2FlightSim.Tests
{
    public class FlightTests
    {
        [Fact]
        public void TheTriggerSticksAndBrakeFlyThePlaneAndTheHudShowsItsState()
        {
            StringBuilder script = new StringBuilder();
            // Start held leaves the loading screen; A presses pick Start Simulation in the menu and
            // leave the pause screen, so the prop plane sits on the runway by frame 780.
            for (int frame = 0; frame < 780; frame += 2)
            {
                script.Append("1 Buttons.Start Buttons.A\n1 Buttons.Start\n");
            }
            // Each script line is a frame count followed by the controls held: throttle until
            // frame 1020, then 60 frames with the left stick down as well, 60 of right stick
            // right, 30 of left stick right and 30 of B, ending at frame 1200.
            script.Append("240 Buttons.RightTrigger\n60 Buttons.RightTrigger Buttons.LeftThumbstickDown\n"
                + "60 Buttons.RightThumbstickRight\n30 Buttons.LeftThumbstickRight\n30 Buttons.B\n");
            Game1 flown = null;
            string printed = GameDriver.Run(script.ToString(),
                delegate(Game1 game)
                {
                    GameDriver.Set(game, "GameState", 1);
                    // With MaxDrones at 0, no drones take part in the run.
                    GameDriver.Set(game, "MaxDrones", 0);
                },
                delegate(Game1 game) { flown = game; });
            // Each printed line is keyed by its frame number, the text between "frame " and the
            // first colon, so "frame 780: ..." is stored under 780.
            Dictionary<int, string> hud = new Dictionary<int, string>();
            foreach (string line in printed.Split('\n'))
            {
                if (line.StartsWith("frame "))
                {
                    hud[int.Parse(line.Substring(6, line.IndexOf(':') - 6))] = line;
                }
            }

            // In flight with the throttle closed: no speed, and no fuel burnt.
            Assert.DoesNotContain("[PauseBackground]", hud[780]);
            Assert.Contains("\"0FT\" \"15000lbs\" \"MISSILES: 10\" \"0%\" [AltMeter] [AltBar] \"0MPH\"", hud[780]);
            // The trigger opens the throttle to 100% within 90 frames; speed builds and fuel burns.
            Assert.Equal(100, Read(hud[900], "%"));
            // Each step is compared with the one 60 frames before, so the loop covers frames 780
            // to 1140, all the flying before the brake.
            for (int frame = 840; frame <= 1140; frame += 60)
            {
                Assert.True(Read(hud[frame], "MPH") > Read(hud[frame - 60], "MPH"));
                Assert.True(Read(hud[frame], "lbs") < Read(hud[frame - 60], "lbs"));
            }
            // Pitching up lifts the plane off the runway.
            Assert.Equal(0, Read(hud[1020], "FT"));
            Assert.True(Read(hud[1080], "FT") > 0);
            // The brake slows it.
            Assert.DoesNotContain("BRAKE", hud[1140]);
            Assert.Contains("\"BRAKE\"", hud[1200]);
            // Over the 30 frames of brake, speed falls by more than a fifth.
            Assert.True(Read(hud[1200], "MPH") < Read(hud[1140], "MPH") * 0.8f);

            // The last HUD shows the plane's state as it is.
            Assert.Contains("\"" + (int)GameDriver.Get<float>(flown, "altitude") + "FT\" \""
                + (int)GameDriver.Get<float>(flown, "GasRemaining") + "lbs\" \"MISSILES: "
                + GameDriver.Get<int>(flown, "MissilesRemaining") + "\"", hud[1200]);
            // The values are cast to int to match the HUD, so 123.7 ft would be expected as
            // "123FT".
            Assert.Contains("\"" + (int)GameDriver.Get<float>(flown, "AirSpeed") + "MPH\"", hud[1200]);
            // Facing +Z, it flew on; yaw and roll right turned its nose and wings toward -X.
            Assert.True(GameDriver.Get<Vector3>(flown, "xwingPosition").Z > -350f);
            // A Direction X below -0.25 shows that the nose has turned, and the up vector leaning
            // past -0.3 in X shows the roll.
            Assert.True(GameDriver.Get<Vector3>(flown, "Direction").X < -0.25f);
            Assert.True(Vector3.Transform(Vector3.Up, GameDriver.Get<Quaternion>(flown, "xwingRotation")).X < -0.3f);
        }

        [Fact]
        public void MeetingTheGroundTooFastOrTooSteeplyKillsThePlaneWhichStartsAgain181FramesLater()
        {
            Game1 game = GameDriver.Loaded();
            GameDriver.Set(game, "pause", false);
            // The loaded rotation counts as level; the nose-down case turns 30 degrees about X.
            Quaternion level = GameDriver.Get<Quaternion>(game, "xwingRotation");
            Quaternion noseDown = Quaternion.CreateFromAxisAngle(new Vector3(1f, 0f, 0f), -MathHelper.Pi / 6f);

            // Level at 120 MPH: a landing.
            Assert.False(TouchDown(game, -0.01f, 0.12f, level));
            Assert.True(GameDriver.Get<bool>(game, "Rolling"));
            // After starting 0.01 below it, a landing holds the plane at 30.15, the rolling height
            // that TouchDown uses.
            Assert.Equal(30.15f, GameDriver.Get<Vector3>(game, "xwingPosition").Y);
            // Level at 200 MPH, over 175.
            Assert.True(TouchDown(game, -0.01f, 0.2f, level));
            // 30 degrees nose down at 120 MPH sinks 0.048 a frame, over 0.04.
            Assert.True(TouchDown(game, 0.02f, 0.12f, noseDown));
            // Level at 120 MPH, 4.5 units into the hillside.
            Assert.True(TouchDown(game, -4.5f, 0.12f, level));

            // Fuel is lowered before the wait so that the check after the restart shows the tank
            // refilled.
            GameDriver.Set(game, "GasRemaining", 500f);
            // The last TouchDown left the plane dead. It stays dead through 180 frames and comes
            // back on frame 181 at the spawn point, whose Y of 30 is 0.15 below the rolling
            // height.
            for (int frame = 1; frame <= 180; frame++)
            {
                GameDriver.Call(game, "UpdateGame", GameDriver.Frame(frame));
                Assert.True(GameDriver.Get<bool>(game, "PlaneDead"));
            }
            GameDriver.Call(game, "UpdateGame", GameDriver.Frame(181));
            Assert.False(GameDriver.Get<bool>(game, "PlaneDead"));
            Assert.Equal(15000f, GameDriver.Get<float>(game, "GasRemaining"));
            Assert.Equal(new Vector3(353f, 30f, -370f), GameDriver.Get<Vector3>(game, "xwingPosition"));
        }

        [Fact]
        public void LowFuelUnder1000LbsAndTheMapEdgeWarnAndTheEdgeHoldsThePlane10UnitsInside()
        {
            Game1 game = GameDriver.Loaded();
            GameDriver.Set(game, "pause", false);
            // The warning starts only below 1000: at 1000 it is absent, and at 999 it shows.
            GameDriver.Set(game, "GasRemaining", 1000f);
            GameDriver.Call(game, "UpdateGame", GameDriver.Frame(1));
            Assert.DoesNotContain("LOW FUEL", GameDriver.Hud(game));
            GameDriver.Set(game, "GasRemaining", 999f);
            GameDriver.Call(game, "UpdateGame", GameDriver.Frame(2));
            Assert.Contains("\"LOW FUEL COLLECT RINGS\"", GameDriver.Hud(game));

            // Past each edge, at X then Z.
            Vector2[] outside = { new Vector2(520f, -256f), new Vector2(256f, -520f), new Vector2(2f, -256f), new Vector2(256f, 5f) };
            // Each position is pulled back to 10 units inside the edge. X 520 becomes 502 and X 2
            // becomes 10; Z -520 becomes -502 and Z 5 becomes -10.
            Vector2[] held = { new Vector2(502f, -256f), new Vector2(256f, -502f), new Vector2(10f, -256f), new Vector2(256f, -10f) };
            for (int i = 0; i < outside.Length; i++)
            {
                GameDriver.Set(game, "xwingPosition", new Vector3(outside[i].X, 80f, outside[i].Y));
                GameDriver.Call(game, "UpdateGame", GameDriver.Frame(3 + i));
                Vector3 position = GameDriver.Get<Vector3>(game, "xwingPosition");
                Assert.Equal(held[i], new Vector2(position.X, position.Z));
                Assert.Contains("\"RETURN TO AREA\"", GameDriver.Hud(game));
            }
            // Back in the middle of the map, the warning clears.
            GameDriver.Set(game, "xwingPosition", new Vector3(256f, 80f, -256f));
            GameDriver.Call(game, "UpdateGame", GameDriver.Frame(7));
            Assert.DoesNotContain("RETURN TO AREA", GameDriver.Hud(game));
        }

        static bool TouchDown(Game1 game, float height, float thrust, Quaternion rotation)
        {
            // ResetPlane and clearing PlaneDead start each case fresh, so an earlier crash does
            // not carry over.
            GameDriver.Call(game, "ResetPlane");
            GameDriver.Set(game, "PlaneDead", false);
            // 30.15 + height puts the plane that far above the rolling height at (353, -370); per
            // the cases above, thrust 0.12 is 120 MPH.
            GameDriver.Set(game, "xwingPosition", new Vector3(353f, 30.15f + height, -370f));
            GameDriver.Set(game, "xwingRotation", rotation);
            GameDriver.Set(game, "thrust", thrust);
            GameDriver.Call(game, "UpdateGame", GameDriver.Frame(1));
            return GameDriver.Get<bool>(game, "PlaneDead");
        }

        static int Read(string line, string unit)
        {
            // Matches a quoted number directly followed by the unit, so "15000lbs" gives 15000; a
            // line without a match leaves an empty group, and int.Parse throws.
            return int.Parse(Regex.Match(line, "\"(-?\\d+)" + unit + "\"").Groups[1].Value);
        }
    }
}
