/*
 * Carries the IGameStatus for the take-off screen view; the constructor sets it once, and
 * afterwards it is only read.
 */
using Modules.GameLoop;

namespace Modules.UI
{
    public class TakeOffScreenViewInfo : ITakeOffScreenViewInfo
    {
        public IGameStatus GameStatus { get; private set; }
        public TakeOffScreenViewInfo(IGameStatus gameStatus)
        {
            GameStatus = gameStatus;
        }
    }
}
