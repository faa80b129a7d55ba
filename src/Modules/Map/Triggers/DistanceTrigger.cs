/*
 * Trigger that fires while the map runs, once the map distance or total distance passes the
 * configured value.
 */
using Modules.GameLoop;
using UnityEngine;

namespace Modules.Map.Triggers
{
    public class DistanceTrigger : BaseTrigger
    {
        [SerializeField]
        private float distance;

        [SerializeField]
        private bool totalDistance;

        public float Distance
        {
            get
            {
                return this.distance;
            }
        }
        
        public override bool CanExecute(GameStatus gameStatus)
        {
            if (gameStatus.MapState == EMapState.Running)
            {
                float currentDistance =
                    this.totalDistance ? gameStatus.TotalDistance : gameStatus.MapDistance;
                // The comparison is strictly greater: with distance 100, it fires at 100.1 but not
                // at 100.
                return Distance < currentDistance;
            }

            return false;
        }
    }
}
