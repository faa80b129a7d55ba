/*
 * Event that starts or ends distance scoring depending on its serialized flag, and completes at
 * once because the coroutine ends right after that call.
 */
using System.Collections;
using Modules.Map.Events;
using UnityEngine;

namespace Modules.GameLoop.Events
{
    public class ToggleDistanceScoring : BaseEvent
    {
        [SerializeField]
        private bool isEnabled;
        
        protected override IEnumerator Execute_Internal(GameStatus gameStatus)
        {
            if(isEnabled)
                gameStatus.Scoring.BeginScoringDistance();
            else
                gameStatus.Scoring.EndScoringDistance();

            yield break;
        }
    }
}
