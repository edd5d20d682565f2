// Stand-in for XNA Game Studio 3.1, which can't be had here: the time a frame hands to Update and Draw.
// Only the members that the game calls.

using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A snapshot of the game clock: the fixed step of this frame and the time run so far.
    /// </summary>
    public class GameTime
    {
        TimeSpan totalGameTime;
        TimeSpan elapsedGameTime;

        public GameTime(TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            this.totalGameTime = totalGameTime;
            this.elapsedGameTime = elapsedGameTime;
        }

        public TimeSpan TotalGameTime
        {
            get { return totalGameTime; }
        }

        public TimeSpan ElapsedGameTime
        {
            get { return elapsedGameTime; }
        }
    }
}
