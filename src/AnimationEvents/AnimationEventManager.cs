/*
 * Passes the trigger string from an animation event on to any OnAnimationComplete subscribers, and
 * does nothing when none are subscribed.
 */
using System;
using UnityEngine;

namespace AnimationEvents
{
    public class AnimationEventManager : MonoBehaviour
    {
        public event Action<string> OnAnimationComplete;

        private void AnimationComplete(string animTrigger)
        {
	    OnAnimationComplete?.Invoke(animTrigger);
        }
    }
}
