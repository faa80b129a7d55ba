using System;
using UnityEngine;

namespace Modules.Sound
{
    /// <summary>
    /// Put on Animator states; reports entering and leaving a state with its short name hash.
    /// </summary>
    public class AnimatorStateBehaviour : StateMachineBehaviour
    {
        public event Action<int> OnEnterState;
        public event Action<int> OnExitState;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            OnEnterState?.Invoke(stateInfo.shortNameHash);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            OnExitState?.Invoke(stateInfo.shortNameHash);
        }
    }
}
