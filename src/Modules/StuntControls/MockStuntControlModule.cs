/*
 * Implementation of IStuntControlModule with fixed answers. WaitingForPlayer is always false and
 * GameCanBeStarted always true. Its three events are declared but never raised in this class.
 */
using System;
using System.Collections;
using Players;

namespace Modules.StuntControls
{
    public class MockStuntControlModule : BaseModule, IStuntControlModule
    {
        public event Action CancelGame;
        public event Action<GamePlayer> NewPlayer;
        public event Action<bool> WaitingForPlayerUpdated;

        public GamePlayer ActivePlayer { get; private set; }
        public bool WaitingForPlayer => false;
        public bool GameCanBeStarted => true;

        public MockStuntControlModule() : base(null)
        {
        }

        protected override IEnumerator Initialize_Internal()
        {
            // ActivePlayer stays null until Initialize_Internal has run.
            ActivePlayer = new GamePlayer("1","1", 1);
            yield break;
        }

        public void UpdateGameState(bool isRunning)
        {
        }

        public IEnumerator CreateDebugPlayer()
        {
            
            yield break;
        }
    }
}
