/*
 * Event that swaps the game's ambiance for a fresh clone of the configured asset, destroying any
 * ambiance already in the game status.
 */
using System.Collections;
using Modules.Ambiance;
using Modules.Map.Events;
using UnityEngine;

namespace Modules.GameLoop.Events
{
    public class ChangeAmbiance : BaseEvent
    {
        [SerializeField]
        private BaseAmbiance ambianceAsset;
        
        protected override IEnumerator Execute_Internal(GameStatus gameStatus)
        {
            if(gameStatus.Ambiance)
                Destroy(gameStatus.Ambiance);
            
            var ambiance = ambianceAsset.Clone();
            yield return ambiance.Init(gameStatus);
            // The clone is stored only after its Init coroutine has finished, so the status never
            // points at an ambiance that is still initializing.
            gameStatus.Ambiance = ambiance;
        }
    }
}
