/*
 * Carries the IGameStatus for the landing screen view; the constructor sets it once, and
 * afterwards it is only read.
 */
using Modules.GameLoop;

namespace Modules.UI
{
    public class LandingScreenViewInfo : ILandingScreenViewInfo
    {
        public IGameStatus GameStatus { get; private set; }
        public LandingScreenViewInfo(IGameStatus gameStatus)
        {
            GameStatus = gameStatus;
        }
    }
}
