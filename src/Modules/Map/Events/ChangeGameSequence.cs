/*
 * Map event that applies its override input settings to the game status when executed and
 * completes in the same step.
 */
using System.Collections;
using Modules.Aircraft;
using Modules.GameLoop;
using Modules.Inputs;
using UnityEngine;

namespace Modules.Map.Events
{
    public class ChangeGameSequence : BaseEvent
    {
        [SerializeField] private EAircraftAnim animTrigger;
        [SerializeField] private int sequenceIndex;
        [SerializeField] private InputSettings overrideInput;
        
        protected override IEnumerator Execute_Internal(GameStatus gameStatus)
        {
            gameStatus.Input = overrideInput;
            yield break;
        }
    }
}
