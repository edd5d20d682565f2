using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WelleLix
{
    /// <summary>
    /// A movie played from a sprite sheet cut into columns x rows equal cells, read left to
    /// right, then top to bottom, at 30 cells a second of game time.
    /// </summary>
    public class MovieInstance
    {
        private const int cellsPerSecond = 30;

        public Texture2D Sprite;
        public Rectangle sourceRect;
        public Rectangle destinationRect;
        /// <summary>
        /// Set once the last cell has played, unless the movie loops.
        /// </summary>
        public bool done;
        /// <summary>
        /// When set, the movie starts again after its last cell instead of finishing.
        /// </summary>
        public bool loop = false;

        int columns;
        int rows;
        /// <summary>
        /// Game time since the first cell, in ticks.
        /// </summary>
        long elapsedTicks;

        /// <summary>
        /// A movie that starts idle when done is true, until Activate.
        /// </summary>
        public MovieInstance(int columns, int rows, Texture2D sprite, bool done)
        {
            this.columns = columns;
            this.rows = rows;
            this.Sprite = sprite;
            this.done = done;
            SetCell(0);
        }

        /// <summary>
        /// Plays the movie from its first cell into destination.
        /// </summary>
        public void Activate(Rectangle destination)
        {
            destinationRect = destination;
            elapsedTicks = 0;
            SetCell(0);
            done = false;
        }

        public void Update(GameTime gameTime)
        {
            elapsedTicks += gameTime.ElapsedGameTime.Ticks;
            long cell = elapsedTicks * cellsPerSecond / TimeSpan.TicksPerSecond;
            if (cell >= columns * rows)
            {
                if (loop)
                {
                    elapsedTicks -= TimeSpan.TicksPerSecond * columns * rows / cellsPerSecond;
                    cell -= columns * rows;
                }
                else
                {
                    done = true;
                    cell = columns * rows - 1;
                }
            }
            SetCell((int)cell);
        }

        void SetCell(int cell)
        {
            int width = Sprite.Width / columns;
            int height = Sprite.Height / rows;
            sourceRect = new Rectangle(cell % columns * width, cell / columns * height, width, height);
        }
    }
}
