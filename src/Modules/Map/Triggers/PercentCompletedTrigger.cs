/*
 * Trigger that fires while the map runs, once the map percent or total percent strictly exceeds
 * the configured value.
 */
using Modules.GameLoop;
using UnityEngine;
using UnityEngine.Serialization;

namespace Modules.Map.Triggers
{
    public class PercentCompletedTrigger : BaseTrigger
    {
        [SerializeField]
        private float percent;

        /// <summary>
        /// Keeps values saved under the field's old name when assets load.
        /// </summary>
        [FormerlySerializedAs("totalDistance")]
        [SerializeField]
        private bool totalPercent;
        
        public override bool CanExecute(GameStatus gameStatus)
        {
            if (gameStatus.MapState == EMapState.Running)
            {
                float currentPercent =
                    this.totalPercent ? gameStatus.TotalPercent : gameStatus.MapPercent;
                return this.percent < currentPercent;
            }

            return false;
        }
    }
}
