// Stand-in for XNA Game Studio 3.1, which can't be had here: runs the game loop at XNA's fixed
// step of 60 frames a second of real time, fed by the input script, and prints what is drawn.

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The game: Run makes the device, initializes, then loops over frames. Each frame reads the
    /// input script, then calls Update and Draw. Every 60th frame prints what SpriteBatch drew.
    /// </summary>
    public class Game : IDisposable
    {
        /// <summary>
        /// One frame at 60 a second, in ticks.
        /// </summary>
        static readonly TimeSpan targetElapsedTime = TimeSpan.FromTicks(166667);

        internal GraphicsDeviceManager graphicsDeviceManager;
        ContentManager content = new ContentManager();
        GameComponentCollection components = new GameComponentCollection();
        GameWindow window = new GameWindow();
        bool exitRequested;

        public ContentManager Content
        {
            get { return content; }
        }

        public GameComponentCollection Components
        {
            get { return components; }
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDeviceManager.GraphicsDevice; }
        }

        public GameWindow Window
        {
            get { return window; }
        }

        /// <summary>
        /// Initializes the components added so far, then loads content.
        /// </summary>
        protected virtual void Initialize()
        {
            foreach (GameComponent component in components.Snapshot())
            {
                component.Initialize();
            }
            LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
            foreach (GameComponent component in components.Snapshot())
            {
                component.Update(gameTime);
            }
        }

        /// <summary>
        /// Draws the drawable components, lowest DrawOrder first.
        /// </summary>
        protected virtual void Draw(GameTime gameTime)
        {
            List<DrawableGameComponent> drawables = new List<DrawableGameComponent>();
            foreach (GameComponent component in components.Snapshot())
            {
                if (component is DrawableGameComponent)
                {
                    drawables.Add((DrawableGameComponent)component);
                }
            }
            drawables.Sort(delegate(DrawableGameComponent a, DrawableGameComponent b) { return a.DrawOrder.CompareTo(b.DrawOrder); });
            foreach (DrawableGameComponent drawable in drawables)
            {
                drawable.Draw(gameTime);
            }
        }

        /// <summary>
        /// Ends the loop once the current frame is done.
        /// </summary>
        public void Exit()
        {
            exitRequested = true;
        }

        /// <summary>
        /// Runs until Exit is called or the input script ends. The loop sleeps when it is ahead
        /// of real time and does not catch up when it falls behind.
        /// </summary>
        public void Run()
        {
            graphicsDeviceManager.CreateDevice();
            InputScript.Begin(Console.In);
            Initialize();

            Stopwatch clock = Stopwatch.StartNew();
            TimeSpan totalGameTime = TimeSpan.Zero;
            TimeSpan nextFrame = TimeSpan.Zero;
            int frame = 0;
            while (true)
            {
                if (!InputScript.NextFrame())
                {
                    Console.WriteLine("input ended at frame " + frame);
                    break;
                }
                frame++;
                totalGameTime += targetElapsedTime;
                GameTime gameTime = new GameTime(totalGameTime, targetElapsedTime);
                SpriteBatch.FrameLog.Clear();
                Update(gameTime);
                Draw(gameTime);
                if (frame % 60 == 0)
                {
                    Console.WriteLine("frame " + frame + ":" + string.Concat(SpriteBatch.FrameLog.ToArray()));
                }
                if (exitRequested)
                {
                    Console.WriteLine("exit at frame " + frame);
                    break;
                }

                nextFrame += targetElapsedTime;
                TimeSpan ahead = nextFrame - clock.Elapsed;
                if (ahead > TimeSpan.Zero)
                {
                    Thread.Sleep(ahead);
                }
                else
                {
                    nextFrame = clock.Elapsed;
                }
            }
            UnloadContent();
        }

        public void Dispose()
        {
        }
    }
}
