/*
 * Tests single rules of Game1. Each test sets members or builds Drone, Missile and Bullet objects
 * by type name through GameDriver, runs one update method and checks positions, list counts or
 * values. The rules covered are sound volume over distance, how missiles and bullets move and how
 * long they last, the nose drop at low thrust, fuel burn and drag, and each ship's throttle cap
 * and boost. Missile builds a missile with a 50-unit bounding sphere, speed 1 and a LifeTime of
 * 300.
 */
using System;
using System.Collections;
using System.Reflection;
using GT2FlightSim;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GT2FlightSim.Tests
{
    public class RuleTests
    {
        [Fact]
        public void SoundsPlayFullWithin25UnitsAndAt25OverTheDistanceBeyond()
        {
            // GetVolume is called on a new, unloaded Game1.
            Game1 game = new Game1();
            Vector3 here = new Vector3(100f, 20f, -100f);
            float[] distances = { 0f, 10f, 25f, 50f, 100f };
            // 50 units gives 25 / 50 = 0.5, and 100 units gives 0.25.
            float[] volumes = { 1f, 1f, 1f, 0.5f, 0.25f };
            for (int i = 0; i < distances.Length; i++)
            {
                Assert.Equal(volumes[i], (float)GameDriver.Call(game, "GetVolume", here, here + new Vector3(0f, 0f, -distances[i])), 5);
            }
        }

        [Fact]
        public void MissilesDieOnTheGroundAfter300FramesOrAtANeverLockedDroneAndIgnoreATargetBeyondTheList()
        {
            Game1 game = GameDriver.Loaded();
            object drone = GameDriver.New("Drone");
            // A drone of radius 2 at (150, 60, -150), added to the drones the loaded game already
            // holds.
            GameDriver.Set(drone, "Bounds", new BoundingSphere(new Vector3(150f, 60f, -150f), 2f));
            GameDriver.Get<IList>(game, "DroneList").Add(drone);
            IList missiles = GameDriver.Get<IList>(game, "MissileList");
            // Vector3.Forward is (0, 0, -1), so each update moves a speed 1 missile one unit along
            // -Z.
            missiles.Add(Missile(new Vector3(100f, 60f, -300f), Vector3.Forward, 1));
            missiles.Add(Missile(new Vector3(100f, 60f, -100f), Vector3.Forward, 0));
            missiles.Add(Missile(new Vector3(353f, 30.5f, -360f), Vector3.Down, -1));
            int explosions = game.Explosions.Count;
            GameDriver.Call(game, "UpdateMissile");
            GameDriver.Call(game, "UpdateMissile");
            Assert.Single(missiles);
            // The second missile explodes after one unit of travel, at Z -101, and the third after
            // dropping from 30.5 to 29.5; the explosions are appended in list order.
            Assert.Equal(new Vector3(100f, 60f, -101f), game.Explosions[explosions].position);
            Assert.Equal(new Vector3(353f, 29.5f, -360f), game.Explosions[explosions + 1].position);
            // After two updates the first missile has moved two units and kept its heading, so its
            // LockPos of 1 has not turned it.
            Assert.Equal(new Vector3(100f, 60f, -302f), GameDriver.Get<BoundingSphere>(missiles[0], "Bounds").Center);
            Assert.Equal(Vector3.Forward, GameDriver.Get<Vector3>(missiles[0], "Direction"));
            // With a LifeTime of 300, the missile survives update 300, and update 301 removes it.
            for (int frame = 3; frame <= 300; frame++)
            {
                GameDriver.Call(game, "UpdateMissile");
            }
            Assert.Single(missiles);
            GameDriver.Call(game, "UpdateMissile");
            Assert.Empty(missiles);
        }

        [Fact]
        public void ABulletFlies2UnitsAFrameAlongItsHeadingFor150Frames()
        {
            Game1 game = GameDriver.Loaded();
            object bullet = GameDriver.New("Bullet");
            GameDriver.Set(bullet, "position", new Vector3(100f, 40f, -100f));
            // A quarter turn about Up takes forward (0, 0, -1) to (-1, 0, 0), so one update moves
            // X from 100 to 98.
            GameDriver.Set(bullet, "rotation", Quaternion.CreateFromAxisAngle(Vector3.Up, MathHelper.PiOver2));
            GameDriver.Set(bullet, "Time", 150);
            IList bullets = GameDriver.Get<IList>(game, "bulletList");
            bullets.Add(bullet);
            GameDriver.Call(game, "UpdateBulletPositions", 1f);
            Assert.True(Vector3.Distance(new Vector3(98f, 40f, -100f), GameDriver.Get<Vector3>(bullets[0], "position")) < 0.0001f);
            // With Time at 150, the bullet survives update 150, and the 151st removes it.
            for (int frame = 2; frame <= 150; frame++)
            {
                GameDriver.Call(game, "UpdateBulletPositions", 1f);
            }
            Assert.Single(bullets);
            GameDriver.Call(game, "UpdateBulletPositions", 1f);
            Assert.Empty(bullets);
        }

        [Fact]
        public void AtLowThrustTheNoseDropsInTheAirFadingOutAtThrust01AndNotOnTheGround()
        {
            Game1 game = GameDriver.Loaded();
            float[] thrusts = { 0f, 0.05f, 0.1f, 0f };
            bool[] rolling = { false, false, false, true };
            // A frame of 1/60 s at the prop plane's 0.6 turn rate is 0.01 radians, times 1 - thrust,
            // times 1 - 10 thrust.
            float[] drops = { 0.01f, 0.01f * 0.95f * 0.5f, 0f, 0f };
            // Thrust 0.05 gives 0.01 x 0.95 x 0.5 = 0.00475; thrust 0.1 gives no drop, as 1 - 10 x
            // 0.1 is 0; and Rolling at thrust 0 gives none either.
            for (int i = 0; i < thrusts.Length; i++)
            {
                GameDriver.Set(game, "xwingRotation", Quaternion.Identity);
                GameDriver.Set(game, "thrust", thrusts[i]);
                GameDriver.Set(game, "Rolling", rolling[i]);
                GameDriver.Call(game, "ProcessInput", 0f, GameDriver.Frame(1));
                // The rotation is reset to identity each case, so the nose starts along (0, 0,
                // -1); for these small angles its Y is about minus the drop, checked to 4 places.
                Vector3 nose = Vector3.Transform(Vector3.Forward, GameDriver.Get<Quaternion>(game, "xwingRotation"));
                Assert.Equal(-drops[i], nose.Y, 4);
            }
        }

        [Fact]
        public void FuelBurns4TimesThrustAFrameAndAnEmptyTankAddsNoThrust()
        {
            Game1 game = GameDriver.Loaded();
            GameDriver.Set(game, "pause", false);
            float[] fuel = { 5000f, 0f };
            // Four times thrust 0.3 is 1.2 lbs a frame, so 5000 becomes 4998.8, and an empty tank
            // stays at 0.
            float[] burnt = { 4998.8f, 0f };
            float[] added = { 0.001f, 0f };
            // With fuel, accell's 0.001 is added to the thrust before drag: 0.301 x 0.9935 is
            // about 0.29904. Without fuel, 0.3 x 0.9935 = 0.29805.
            for (int i = 0; i < fuel.Length; i++)
            {
                GameDriver.Set(game, "xwingPosition", new Vector3(353f, 80f, -370f));
                GameDriver.Set(game, "GravVelo", Vector3.Zero);
                GameDriver.Set(game, "GasRemaining", fuel[i]);
                GameDriver.Set(game, "thrust", 0.3f);
                GameDriver.Set(game, "accell", 0.001f);
                GameDriver.Set(game, "MaxAccell", 0.001f);
                GameDriver.Call(game, "UpdateGame", GameDriver.Frame(1));
                Assert.Equal(burnt[i], GameDriver.Get<float>(game, "GasRemaining"), 3);
                // Drag at thrust 0.3 keeps 0.9995 - 0.3 / 50 of it.
                Assert.Equal((0.3f + added[i]) * (0.9995f - 0.3f / 50f), GameDriver.Get<float>(game, "thrust"), 5);
            }
        }

        [Fact]
        public void EachShipsThrottleCapReadsFullAndOnlyShip0Boosts()
        {
            Game1 game = GameDriver.Loaded();
            GameDriver.Set(game, "pause", false);
            // Ships 2, 1 and 0 in turn: ResetPlane loads each ship, and MaxAccell set to its
            // MaxThrustValue must make ThrustAmount read 100 after one frame with RightShoulder
            // pressed.
            for (int ship = 2; ship >= 0; ship--)
            {
                GameDriver.Set(game, "shipSelection", ship);
                GameDriver.Call(game, "ResetPlane");
                GameDriver.Set(game, "MaxAccell", GameDriver.Get<float>(game, "MaxThrustValue"));
                GameDriver.Press(game, Buttons.RightShoulder);
                GameDriver.Call(game, "UpdateGame", GameDriver.Frame(1));
                Assert.Equal(100f, GameDriver.Get<float>(game, "ThrustAmount"), 3);
                // Only ship 0 raises BoostVal, to 2.
                Assert.Equal(ship == 0 ? 2f : 1f, GameDriver.Get<float>(game, "BoostVal"));
            }
        }

        static object Missile(Vector3 center, Vector3 direction, int lockPos)
        {
            object missile = GameDriver.New("Missile");
            GameDriver.Set(missile, "Bounds", new BoundingSphere(center, 50f));
            GameDriver.Set(missile, "Direction", direction);
            GameDriver.Set(missile, "speed", 1f);
            GameDriver.Set(missile, "LifeTime", 300);
            GameDriver.Set(missile, "LockPos", lockPos);
            return missile;
        }
    }
}
