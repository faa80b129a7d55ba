/*
 * Trigger that fires while the map runs, once the remaining time is at or below the configured
 * time.
 */
using Modules.GameLoop;
using UnityEngine;

namespace Modules.Map.Triggers
{
    public class TimeTrigger : BaseTrigger
    {
        [SerializeField]
        private float time;

        public override bool CanExecute(GameStatus gameStatus)
        {
            return gameStatus.MapState == EMapState.Running && gameStatus.TimeManager.RemainingTime <= this.time;
        }
    }
}
