/*
 * Map event that fires its configured animation trigger on the aircraft's current visual and
 * completes in the same step.
 */
using System.Collections;
using Modules.Aircraft;
using Modules.GameLoop;
using UnityEngine;

namespace Modules.Map.Events
{
    public class TriggerAircraftAnim : BaseEvent
    {
        [SerializeField] private EAircraftAnim anim;
        protected override IEnumerator Execute_Internal(GameStatus gameStatus)
        {
            gameStatus.Aircraft.TriggerAnim(anim);
            yield break;
        }
    }
}
