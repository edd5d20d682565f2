/*
 * Two xUnit facts drive a loaded Game1 through its own Update and Draw, reading and writing its
 * members by name through GameDriver, and then check what the scene holds. The first checks the
 * terrain heights, the flat spawn plateau and where tree billboards fall. It then runs one frame
 * per ship and checks the state each effect is left in, and that the plane's models sit at the
 * plane's position. The second seeds an explosion, a dead drone and a missile, then counts
 * particles over frame ranges as they age out. Value, World, Particles and Frames are shared
 * helpers.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using GT2FlightSim;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using WelleLix;
using Xunit;

namespace GT2FlightSim.Tests
{
    public class SceneTests
    {
        [Fact]
        public void EachFrameDrawsTheHeightMapTerrainWaterSkyCloudsTreesAndThePlaneWhereItIs()
        {
            Game1 game = GameDriver.Loaded();
            float[,] heights = GameDriver.Get<float[,]>(game, "heightData");
            Assert.Equal(512, heights.GetLength(0));
            Assert.Equal(512, heights.GetLength(1));
            // The heights must span exactly 0 to 30, so the plateau check below tests against the
            // top height.
            Assert.Equal(0f, heights.Cast<float>().Min());
            Assert.Equal(30f, heights.Cast<float>().Max());
            // The spawn's plateau: flat at the top height, its normals straight up.
            Array vertices = GameDriver.Get<Array>(GameDriver.Get<VertexBuffer>(game, "terrainVertexBuffer"), "data");
            // Samples every fifth vertex in columns 345 to 360 and rows 290 to 375: 4 × 18 = 72
            // vertices.
            for (int x = 345; x <= 360; x += 5)
            {
                for (int row = 290; row <= 375; row += 5)
                {
                    // Vertices are stored row by row, 512 to a row, so x = 345 and row = 290 give
                    // index 345 + 290 × 512 = 148825.
                    object vertex = vertices.GetValue(x + row * 512);
                    // Rows map to negative Z, so the terrain extends from the origin into −Z.
                    Assert.Equal(new Vector3(x, 30f, -row), GameDriver.Get<Vector3>(vertex, "Position"));
                    // For a unit normal, a Y above 0.9999 leaves it within about 0.8° of straight
                    // up.
                    Assert.True(GameDriver.Get<Vector3>(vertex, "Normal").Y > 0.9999f);
                }
            }

            // Trees stand only where the tree map, scaled over the terrain, is red.
            Texture2D treeMap = GameDriver.Get<Texture2D>(game, "treeMap");
            Color[] density = new Color[treeMap.Width * treeMap.Height];
            treeMap.GetData(density);
            Array billboards = GameDriver.Get<Array>(GameDriver.Get<VertexBuffer>(game, "treeVertexBuffer"), "data");
            Assert.NotEmpty(billboards);
            foreach (object tree in billboards)
            {
                Vector3 at = GameDriver.Get<Vector3>(tree, "Position");
                // Maps world X onto a tree-map column by scaling over the 512-unit terrain. For a
                // 256-wide map, X = 100.3 gives 101 × 256 / 512 = 50 with integer division.
                int column = (int)Math.Ceiling(at.X) * treeMap.Width / 512;
                // Z is negated because terrain rows run into −Z, and it is floored where X was
                // ceiled.
                int row = (int)Math.Floor(-at.Z) * treeMap.Height / 512;
                // Every billboard must land on a texel whose red channel is above 200.
                Assert.True(density[column + row * treeMap.Width].R > 200);
            }

            GameDriver.Set(game, "GameState", 3);
            Vector3 plane = new Vector3(200f, 60f, -200f);
            GameDriver.Set(game, "xwingPosition", plane);
            Effect effect = GameDriver.Get<Effect>(game, "effect");
            Effect trees = GameDriver.Get<Effect>(game, "bbEffect");
            Effect sky = GameDriver.Get<Model>(game, "skyDome").Meshes[0].MeshParts[0].Effect;
            Texture2D clouds = GameDriver.Get<RenderTarget2D>(game, "cloudsRenderTarget").GetTexture();
            // The prop plane turns a propeller, the others an exhaust.
            int[] ships = { 1, 0, 2 };
            string[] engines = { "Propeller", "Thrust", "A10Thrust" };
            for (int i = 0; i < ships.Length; i++)
            {
                GameDriver.Set(game, "shipSelection", ships[i]);
                GameDriver.Call(game, "SelectShip", ships[i]);
                // Clearing the techniques means the ones seen after the frame were set by that
                // frame, not left over from the previous ship.
                effect.CurrentTechnique = null;
                trees.CurrentTechnique = null;
                sky.CurrentTechnique = null;
                // Runs exactly one frame, numbered 1, 2 and 3 across the loop, so frame numbers
                // keep increasing.
                Frames(game, i + 1, i + 1);

                // The terrain, then the water last of the scene's effect.
                Assert.Same(GameDriver.Get<Texture2D>(game, "sandTexture"), Value(effect, "xTexture0"));
                // Water must still be the effect's current technique after Draw, because it is
                // drawn last with this effect.
                Assert.Same(effect.Techniques["Water"], effect.CurrentTechnique);
                Assert.Same(GameDriver.Get<Texture2D>(game, "reflectionMap"), Value(effect, "xReflectionMap"));
                // The clouds are rendered and the sky dome wears them.
                Assert.Same(clouds, GameDriver.Get<Texture2D>(game, "cloudMap"));
                Assert.Same(sky.Techniques["SkyDome"], sky.CurrentTechnique);
                Assert.Same(clouds, Value(sky, "xTexture"));
                Assert.Same(trees.Techniques["CylBillboard"], trees.CurrentTechnique);
                Assert.Same(GameDriver.Get<Texture2D>(game, "treeTexture"), Value(trees, "xBillboardTexture"));
                Model[] engine = GameDriver.Get<Model[]>(game, engines[i]);
                // The world matrix of the body model and of the engine model picked by ThrustIndex
                // must both be translated to the plane's position.
                Assert.Equal(plane, World(GameDriver.Get<Model>(game, "xwingModel")).Translation);
                Assert.Equal(plane, World(engine[GameDriver.Get<int>(game, "ThrustIndex")]).Translation);
            }
        }

        [Fact]
        public void ExplosionsAndSmokeFillTheParticleSystemsAndTheirParticlesRetire()
        {
            // Each fact starts from a fresh game, so the particle counts start from zero.
            Game1 game = GameDriver.Loaded();
            GameDriver.Set(game, "GameState", 3);
            Vector3 place = new Vector3(200f, 60f, -200f);
            game.Explosions.Add(new Explosion(0, place, 1));
            // The dead drone and the missile share the explosion's position. The missile's 50-unit
            // sphere is much larger than the drone's 2-unit one.
            object wreck = GameDriver.New("Drone");
            GameDriver.Set(wreck, "dead", true);
            GameDriver.Set(wreck, "Bounds", new BoundingSphere(place, 2f));
            IList drones = GameDriver.Get<IList>(game, "DroneList");
            drones.Add(wreck);
            object missile = GameDriver.New("Missile");
            GameDriver.Set(missile, "Bounds", new BoundingSphere(place, 50f));
            IList missiles = GameDriver.Get<IList>(game, "MissileList");
            missiles.Add(missile);

            // Paused, as the game starts: the particles still move.
            Frames(game, 1, 1);
            Assert.Equal(2, Particles(game, "smokePlumeParticles"));
            Assert.Equal(4, Particles(game, "MissileSmokePlumeParticles"));
            drones.Clear();
            missiles.Clear();
            // The explosion's projectile bursts into ten particles after 0.75 s.
            IList projectiles = GameDriver.Get<IList>(game, "projectiles");
            Assert.Single(projectiles);
            // Frames 2 to 50 run 49 more frames, which must be enough for the projectile to burst.
            Frames(game, 2, 50);
            Assert.Empty(projectiles);
            Assert.Equal(10, Particles(game, "explosionParticles"));
            // Explosion particles last 1 s, missile smoke 2 s, smoke 6 s.
            Frames(game, 51, 125);
            Assert.Equal(0, Particles(game, "explosionParticles"));
            Assert.Equal(0, Particles(game, "MissileSmokePlumeParticles"));
            Assert.Equal(2, Particles(game, "smokePlumeParticles"));
            Frames(game, 126, 370);
            Assert.Equal(0, Particles(game, "smokePlumeParticles"));
        }

        /// <summary>
        /// Reads the parameter's current value, so Assert.Same checks that the very same texture
        /// object is bound.
        /// </summary>
        static object Value(Effect effect, string parameter)
        {
            return GameDriver.Get<object>(effect.Parameters[parameter], "Value");
        }

        /// <summary>
        /// Only the first mesh part of the first mesh is checked. The cast throws
        /// InvalidCastException if that effect is not a BasicEffect.
        /// </summary>
        static Matrix World(Model model)
        {
            return ((BasicEffect)model.Meshes[0].MeshParts[0].Effect).World;
        }

        /// <summary>
        /// Counts the "particles" list of the particle system stored in the named game field.
        /// </summary>
        static int Particles(Game1 game, string system)
        {
            return GameDriver.Get<IList>(GameDriver.Get<object>(game, system), "particles").Count;
        }

        /// <summary>
        /// Runs the frames from first to last as the game loop does: Update, then Draw.
        /// </summary>
        static void Frames(Game1 game, int first, int last)
        {
            // Both ends are inclusive, and Update and Draw receive the same frame value.
            for (int frame = first; frame <= last; frame++)
            {
                GameDriver.Call(game, "Update", GameDriver.Frame(frame));
                GameDriver.Call(game, "Draw", GameDriver.Frame(frame));
            }
        }
    }
}
