using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using GT2FlightSim;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

// The game's devices and Console are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GT2FlightSim.Tests
{
    /// <summary>
    /// Runs Game1 as Program does, on an input script, and reaches its private state.
    /// </summary>
    static class GameDriver
    {
        /// <summary>
        /// Runs a new Game1 on the script and returns what it printed. before, if given, sees the
        /// game before Run; after sees it once Run has returned.
        /// </summary>
        public static string Run(string script, Action<Game1> before, Action<Game1> after)
        {
            TextReader input = Console.In;
            TextWriter output = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetIn(new StringReader(script));
            Console.SetOut(printed);
            try
            {
                using (Game1 game = new Game1())
                {
                    if (before != null)
                    {
                        before(game);
                    }
                    game.Run();
                    if (after != null)
                    {
                        after(game);
                    }
                }
            }
            finally
            {
                Console.SetIn(input);
                Console.SetOut(output);
            }
            return printed.ToString();
        }

        /// <summary>
        /// A Game1 whose content LoadMain has loaded, as the menu finds it.
        /// </summary>
        public static Game1 Loaded()
        {
            Game1 loaded = null;
            Run("", null, delegate(Game1 game) { loaded = game; });
            for (int i = 0; i < 600 && !Get<bool>(loaded, "LoadingDone"); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(Get<bool>(loaded, "LoadingDone"));
            return loaded;
        }

        public static T Get<T>(object target, string field)
        {
            return (T)Field(target, field).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            Field(target, field).SetValue(target, value);
        }

        public static object Call(object target, string method, params object[] arguments)
        {
            try
            {
                return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                    null, Array.ConvertAll(arguments, delegate(object a) { return a.GetType(); }), null).Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// A new value of one of Game1's private structs, such as Bullet, Drone or Missile.
        /// </summary>
        public static object New(string type)
        {
            return Activator.CreateInstance(typeof(Game1).GetNestedType(type, BindingFlags.NonPublic));
        }

        /// <summary>
        /// Makes CheckInput see button go down this frame.
        /// </summary>
        public static void Press(Game1 game, Buttons button)
        {
            Set(game, "lastState", new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 0f));
            Set(game, "currentState", new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 0f, button));
        }

        /// <summary>
        /// What DrawHUD draws, as the stand-in would print it.
        /// </summary>
        public static string Hud(Game1 game)
        {
            List<string> log = (List<string>)typeof(SpriteBatch).GetField("FrameLog", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            log.Clear();
            Call(game, "DrawHUD");
            return string.Concat(log.ToArray());
        }

        /// <summary>
        /// One frame's time at 60 frames a second, as the loop hands it to Update and Draw.
        /// </summary>
        public static GameTime Frame(int frame)
        {
            TimeSpan step = TimeSpan.FromTicks(166667);
            return new GameTime(TimeSpan.FromTicks(step.Ticks * frame), step);
        }

        static FieldInfo Field(object target, string field)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (info != null)
                {
                    return info;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
