/*
 * Trigger that fires whenever the game's map state equals the configured state, whatever that
 * state is.
 */
using Modules.GameLoop;
using UnityEngine;

namespace Modules.Map.Triggers
{
    public class MapStateTrigger : BaseTrigger
    {
        [SerializeField]
        private EMapState state;
        
        public override bool CanExecute(GameStatus gameStatus)
        {
            return this.state == gameStatus.MapState;
        }
    }
}
