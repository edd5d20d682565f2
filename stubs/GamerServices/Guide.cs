// Stand-in for XNA Game Studio 3.1, which can't be had here: Xbox LIVE's guide and marketplace
// are a billing service and are not rebuilt. The game is unpaid: it runs in trial mode.

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The system guide. It is never shown, the marketplace shows nothing, and the game is in
    /// trial mode unless a test's own call sets SimulateTrialMode to false.
    /// </summary>
    public static class Guide
    {
        static bool simulateTrialMode = true;

        public static bool SimulateTrialMode
        {
            get { return simulateTrialMode; }
            set { simulateTrialMode = value; }
        }

        public static bool IsTrialMode
        {
            get { return simulateTrialMode; }
        }

        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }
}
