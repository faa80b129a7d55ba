/*
 * Event that starts or ends the game timer depending on its serialized flag, and completes
 * immediately after that single call.
 */
using System.Collections;
using Modules.Map.Events;
using UnityEngine;

namespace Modules.GameLoop.Events
{
    public class ToggleTimeManager : BaseEvent
    {
        [SerializeField]
        private bool isEnabled;
        
        protected override IEnumerator Execute_Internal(GameStatus gameStatus)
        {
            if(isEnabled)
                gameStatus.TimeManager.BeginTimer();
            else
                gameStatus.TimeManager.EndTimer();
            
            yield break;
        }
    }
}
