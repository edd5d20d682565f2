// Stand-in for XNA Game Studio 3.1, which can't be had here: Xbox LIVE sign-in is not rebuilt,
// so nobody is signed in.

using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        static SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        /// <summary>
        /// The gamers signed in on this machine: always none.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }

    /// <summary>
    /// A gamer signed in on a controller.
    /// </summary>
    public class SignedInGamer : Gamer
    {
        PlayerIndex playerIndex;
        bool isSignedInToLive;

        internal SignedInGamer(PlayerIndex playerIndex, bool isSignedInToLive)
        {
            this.playerIndex = playerIndex;
            this.isSignedInToLive = isSignedInToLive;
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

        public bool IsSignedInToLive
        {
            get { return isSignedInToLive; }
        }
    }

    public class SignedInGamerCollection
    {
        List<SignedInGamer> gamers = new List<SignedInGamer>();

        public int Count
        {
            get { return gamers.Count; }
        }

        public SignedInGamer this[int index]
        {
            get { return gamers[index]; }
        }
    }
}
