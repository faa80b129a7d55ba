/*
 * A coroutine wait that lasts until the Animator settles in the named state on the given layer.
 * The coroutine runner polls MoveNext, and a true result keeps the wait going. A null Animator
 * ends the wait at once. GetEnumerator returns this same instance, and Reset does nothing because
 * the wait keeps no progress between polls.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Modules.UI
{
    public class WaitForAnimatorState : YieldInstruction, IEnumerator, IEnumerable
    {
        private Animator animator;
        private string name = string.Empty;
        private int layer = 0;

        public WaitForAnimatorState(Animator animator, string name, int layer = 0)
        {
            this.animator = animator;
            this.name = name;
            this.layer = layer;
        }

        public object Current => null;

        public bool MoveNext()
        {
            if (animator != null)
            {
                return CheckState(animator.GetCurrentAnimatorStateInfo(layer));
            }

            return false;
        }

        public void Reset()
        {
        }

        /// <summary>
        /// A transition always means "keep waiting". Example for name "Outro": in "Idle" the result
        /// is true, during a transition it is true, and once "Outro" is current with no transition
        /// it is false and the wait ends.
        /// </summary>
        private bool CheckState(AnimatorStateInfo stateInfo)
        {
            bool inTransition = animator.IsInTransition(layer);

            if (!inTransition)
            {
                return !stateInfo.IsName(name);
            }

            return true;
        }

        public IEnumerator GetEnumerator()
        {
            return this;
        }
    }
}
