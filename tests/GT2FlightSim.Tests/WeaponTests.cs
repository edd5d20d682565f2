/*
 * Three xUnit facts call Game1's weapon, drone and achievement methods directly, reaching its
 * members by name through GameDriver. They cover bullets removing targets and the timer that
 * restores them, missile lock-on, homing and the one-shot trigger, and drone spawning, health,
 * falling wrecks and collision with the plane. They also check the achievements and GameDone
 * values these events produce. Bullet and Drone build game objects by type name, and Shoot places
 * bullets at a drone's centre.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using GT2FlightSim;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GT2FlightSim.Tests
{
    public class WeaponTests
    {
        [Fact]
        public void ABulletInATargetRemovesItAndStartsTheTimerThatBringsTheTenBackAndAllTenGiveTheAchievement()
        {
            Game1 game = GameDriver.Loaded();
            IList bullets = GameDriver.Get<IList>(game, "bulletList");
            // Targets returns the game's live list, so every later call sees the removals.
            BoundingSphere first = Targets(game)[0];
            // Fired 3 units short, the bullet flies 2 units into the target's 2.5-unit sphere.
            bullets.Add(Bullet(first.Center + new Vector3(0f, 0f, 3f)));
            GameDriver.Call(game, "UpdateBulletPositions", 1f);
            GameDriver.Call(game, "CheckCollisions");
            Assert.Equal(9, Targets(game).Count);
            // BoundingSphere is a struct with value equality, so this checks that no target with
            // the same centre and radius remains.
            Assert.DoesNotContain(first, Targets(game));
            Assert.True(GameDriver.Get<bool>(game, "targetTimeGo"));
            bullets.Clear();

            // After 3600 calls the target is still missing, and the 3601st call restores it. The
            // timer therefore counts UpdateAchievements calls.
            for (int frame = 0; frame < 3600; frame++)
            {
                GameDriver.Call(game, "UpdateAchievements");
            }
            Assert.Equal(9, Targets(game).Count);
            GameDriver.Call(game, "UpdateAchievements");
            Assert.Equal(10, Targets(game).Count);
            Assert.False(GameDriver.Get<bool>(game, "targetTimeGo"));

            foreach (BoundingSphere target in Targets(game))
            {
                // Bullets sit exactly at each centre. No position update runs, so CheckCollisions
                // sees them where they were placed.
                bullets.Add(Bullet(target.Center));
            }
            // Allows up to 10 collision passes and stops as soon as every target is gone.
            for (int frame = 0; frame < 10 && Targets(game).Count > 0; frame++)
            {
                GameDriver.Call(game, "CheckCollisions");
            }
            Assert.Empty(Targets(game));
            GameDriver.Call(game, "UpdateAchievements");
            Assert.True(GameDriver.Get<bool>(game, "AllTargetKilled"));
            // The test expects this achievement to set GameDone to 20, while the drone achievement
            // sets 60.
            Assert.Equal(20f, GameDriver.Get<float>(game, "GameDone"));
        }

        [Fact]
        public void XFiresAMissileThatSteersToTheLockedDroneAndKillsIt()
        {
            Game1 game = GameDriver.Loaded();
            // The game starts paused, and UpdateGame must run for the plane to move and the lock
            // to register.
            GameDriver.Set(game, "pause", false);
            // This first update sets the position and Direction read next.
            GameDriver.Call(game, "UpdateGame", GameDriver.Frame(1));
            Vector3 plane = GameDriver.Get<Vector3>(game, "xwingPosition");
            Vector3 heading = GameDriver.Get<Vector3>(game, "Direction");
            // 5 units off the plane's line: inside the 7-unit lock-on sphere, outside a straight
            // missile's path.
            Vector3 center = plane + heading * 40f + Vector3.Cross(heading, Vector3.Up) * 4f + Vector3.Up * 3f;
            IList drones = GameDriver.Get<IList>(game, "DroneList");
            drones.Clear();
            // Speed 0 keeps the drone in place, even though its destination is 100 units up.
            drones.Add(Drone(center, center + Vector3.Up * 100f, 0f));
            GameDriver.Call(game, "UpdateGame", GameDriver.Frame(2));
            Assert.Contains("\"MISSILE LOCK\"", GameDriver.Hud(game));

            GameDriver.Press(game, Buttons.X);
            GameDriver.Call(game, "UpdateGame", GameDriver.Frame(3));
            IList missiles = GameDriver.Get<IList>(game, "MissileList");
            Assert.Single(missiles);
            // Firing takes one missile from the starting 10.
            Assert.Equal(9, GameDriver.Get<int>(game, "MissilesRemaining"));
            Vector3 toDrone = center - GameDriver.Get<BoundingSphere>(missiles[0], "Bounds").Center;
            toDrone.Normalize();
            // For unit vectors, a dot product above 0.99 means the missile heads within about 8°
            // of the drone.
            Assert.True(Vector3.Dot(GameDriver.Get<Vector3>(missiles[0], "Direction"), toDrone) > 0.99f);

            // X held fires no more.
            GameDriver.Set(game, "lastState", GameDriver.Get<GamePadState>(game, "currentState"));
            // Runs until the drone dies or frame 59, whichever comes first.
            for (int frame = 4; frame < 60 && !GameDriver.Get<bool>(drones[0], "dead"); frame++)
            {
                GameDriver.Call(game, "UpdateGame", GameDriver.Frame(frame));
            }
            Assert.True(GameDriver.Get<bool>(drones[0], "dead"));
            Assert.Equal(1, GameDriver.Get<int>(game, "DronesKilled"));
            Assert.Empty(missiles);
            Assert.Equal(9, GameDriver.Get<int>(game, "MissilesRemaining"));

            // With no missiles left, a fresh X press launches nothing.
            GameDriver.Set(game, "MissilesRemaining", 0);
            GameDriver.Press(game, Buttons.X);
            GameDriver.Call(game, "UpdateGame", GameDriver.Frame(60));
            Assert.Empty(missiles);
        }

        [Fact]
        public void UpToTenDronesFlyAndFiveHitsOrThePlaneKillOneWhoseWreckFallsAnd25KillsGiveTheAchievement()
        {
            Game1 game = GameDriver.Loaded();
            IList drones = GameDriver.Get<IList>(game, "DroneList");
            // Twelve updates leave only ten drones, so the count stops at ten.
            for (int frame = 0; frame < 12; frame++)
            {
                GameDriver.Call(game, "UpdateDrones");
            }
            Assert.Equal(10, drones.Count);
            // Each drone heads for a random destination at a random speed of 0.2 to 0.6.
            List<float> speeds = new List<float>();
            foreach (object drone in drones)
            {
                float speed = GameDriver.Get<float>(drone, "speed");
                Assert.InRange(speed, 0.2f, 0.6f);
                // Collects distinct speeds, and more than one distinct value shows that the speeds
                // are not all equal.
                if (!speeds.Contains(speed))
                {
                    speeds.Add(speed);
                }
            }
            Assert.True(speeds.Count > 1);

            drones.Clear();
            // A lone drone with Health 5 and speed 0.25 is used for the hit count.
            drones.Add(Drone(new Vector3(100f, 60f, -100f), new Vector3(400f, 60f, -100f), 0.25f));
            IList bullets = GameDriver.Get<IList>(game, "bulletList");
            // Four hits leave the drone alive and a fifth kills it, matching Health 5.
            Shoot(bullets, drones[0], 4);
            GameDriver.Call(game, "UpdateDrones");
            Assert.False(GameDriver.Get<bool>(drones[0], "dead"));
            Shoot(bullets, drones[0], 1);
            // The explosion count is recorded so that the kill and the wreck's removal are each
            // counted as one more.
            int explosions = game.Explosions.Count;
            GameDriver.Call(game, "UpdateDrones");
            Assert.True(GameDriver.Get<bool>(drones[0], "dead"));
            Assert.Equal(1, GameDriver.Get<int>(game, "DronesKilled"));
            Assert.Equal(explosions + 1, game.Explosions.Count);

            // The wreck falls, and five more hits remove it.
            bullets.Clear();
            // The height at the kill is kept, and ten updates must lower the wreck by more than
            // 0.2.
            float killedAt = GameDriver.Get<BoundingSphere>(drones[0], "Bounds").Center.Y;
            for (int frame = 0; frame < 10; frame++)
            {
                GameDriver.Call(game, "UpdateDrones");
            }
            Assert.True(GameDriver.Get<BoundingSphere>(drones[0], "Bounds").Center.Y < killedAt - 0.2f);
            Shoot(bullets, drones[0], 5);
            GameDriver.Call(game, "UpdateDrones");
            bullets.Clear();
            Assert.False(GameDriver.Get<bool>(drones[0], "dead"));
            // Removing the wreck adds a second explosion.
            Assert.Equal(explosions + 2, game.Explosions.Count);

            // Flying into a live drone kills both; it is the 25th kill.
            GameDriver.Set(game, "DronesKilled", 24);
            GameDriver.Call(game, "UpdateAchievements");
            Assert.False(GameDriver.Get<bool>(game, "DroneAchevement"));
            Vector3 plane = GameDriver.Get<Vector3>(game, "xwingPosition");
            // The drone is placed one unit above the plane with speed 0 and inserted at index 0,
            // so drones[0] refers to it.
            drones.Insert(0, Drone(plane + Vector3.Up, plane + Vector3.Up * 50f, 0f));
            GameDriver.Call(game, "UpdateDrones");
            Assert.True(GameDriver.Get<bool>(game, "PlaneDead"));
            Assert.True(GameDriver.Get<bool>(drones[0], "dead"));
            Assert.Equal(25, GameDriver.Get<int>(game, "DronesKilled"));
            GameDriver.Call(game, "UpdateAchievements");
            Assert.True(GameDriver.Get<bool>(game, "DroneAchevement"));
            // The drone achievement sets GameDone to 60.
            Assert.Equal(60f, GameDriver.Get<float>(game, "GameDone"));
        }

        static List<BoundingSphere> Targets(Game1 game)
        {
            return GameDriver.Get<List<BoundingSphere>>(game, "targetList");
        }

        /// <summary>
        /// Each bullet gets an identity rotation and Time 150, and its position is set directly.
        /// </summary>
        static object Bullet(Vector3 position)
        {
            object bullet = GameDriver.New("Bullet");
            GameDriver.Set(bullet, "position", position);
            GameDriver.Set(bullet, "rotation", Quaternion.Identity);
            GameDriver.Set(bullet, "Time", 150);
            return bullet;
        }

        /// <summary>
        /// The 2-unit sphere is the drone's hit and collision volume. Health 5 means five hits kill
        /// it.
        /// </summary>
        static object Drone(Vector3 center, Vector3 destination, float speed)
        {
            object drone = GameDriver.New("Drone");
            GameDriver.Set(drone, "Bounds", new BoundingSphere(center, 2f));
            GameDriver.Set(drone, "DesiredPos", destination);
            GameDriver.Set(drone, "Health", 5);
            GameDriver.Set(drone, "speed", speed);
            return drone;
        }

        /// <summary>
        /// Clears the list first so only this call's bullets count. Each bullet is placed at the
        /// drone's current centre, read again on every pass.
        /// </summary>
        static void Shoot(IList bullets, object drone, int hits)
        {
            bullets.Clear();
            for (int i = 0; i < hits; i++)
            {
                bullets.Add(Bullet(GameDriver.Get<BoundingSphere>(drone, "Bounds").Center));
            }
        }
    }
}
