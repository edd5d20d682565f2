// Stand-in for XNA Game Studio 3.1, which can't be had here: there is no sound device, so a
// sound effect knows its length and plays nothing.

using System;

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// A sound effect loaded from a WAV. Play makes no sound.
    /// </summary>
    public class SoundEffect
    {
        TimeSpan duration;

        internal SoundEffect(TimeSpan duration)
        {
            this.duration = duration;
        }

        public TimeSpan Duration
        {
            get { return duration; }
        }

        public bool Play()
        {
            return true;
        }

        public bool Play(float volume)
        {
            return true;
        }

        public bool Play(float volume, float pitch, float pan, bool loop)
        {
            return true;
        }
    }
}
