/*
 * Carries the IGameStatus for the flying HUD screen view; the constructor sets it once, and
 * afterwards it is only read.
 */
using Modules.GameLoop;

namespace Modules.UI
{
    public class FlyingHudScreenViewInfo : IFlyingHudScreenViewInfo
    {
        public IGameStatus GameStatus { get; private set; }
        public FlyingHudScreenViewInfo(IGameStatus gameStatus)
        {
            GameStatus = gameStatus;
        }
    }
}
