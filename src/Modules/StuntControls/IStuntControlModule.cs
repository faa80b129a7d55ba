using System;
using System.Collections;
using Core.Interface;
using Players;

namespace Modules.StuntControls
{
    /// <summary>
    /// Link to the stunt seat: the waiting player, game state updates and cancellation.
    /// </summary>
    public interface IStuntControlModule : IBaseModule
    {
        event Action CancelGame;
        event Action<bool> WaitingForPlayerUpdated;

        GamePlayer ActivePlayer { get; }
        bool WaitingForPlayer { get; }

        void UpdateGameState(bool isRunning);
        IEnumerator CreateDebugPlayer();
    }
}
