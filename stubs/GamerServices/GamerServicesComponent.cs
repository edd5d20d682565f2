// Stand-in for XNA Game Studio 3.1, which can't be had here: Xbox LIVE is a sign-in and billing
// service and is not rebuilt. This component only has to be registered, as the game does.

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Pumps the gamer services each frame; with no service there is nothing to pump.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
