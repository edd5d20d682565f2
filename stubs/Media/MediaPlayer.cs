// Stand-in for XNA Game Studio 3.1, which can't be had here: there is no sound device, so songs
// play nothing; the player keeps its settings.

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// A song loaded from a file that is not read.
    /// </summary>
    public class Song
    {
        internal Song()
        {
        }
    }

    /// <summary>
    /// Plays songs silently; keeps Volume and IsRepeating.
    /// </summary>
    public static class MediaPlayer
    {
        public static float Volume = 1f;
        public static bool IsRepeating;

        public static void Play(Song song)
        {
        }

        public static void Stop()
        {
        }
    }
}
