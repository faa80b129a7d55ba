/*
 * Base camera rig that plays named transitions on its Animator and lets callers wait for them.
 * ExecuteTransition sets a trigger named after the transition, then yields every frame until
 * OnAnimationComplete reports that same transition.
 */
using System;
using System.Collections;
using Cinemachine;
using Modules.GameLoop;
using UnityEngine;

namespace Modules.Cameras
{
    public class CameraController : MonoBehaviour
    {
        protected CinemachineVirtualCamera VirtualCamera => virtualCamera;
        protected IGameStatus GameStatus { get; private set; }
        
        [SerializeField] private CinemachineVirtualCamera virtualCamera;
        
        private Animator animator;

        private void Awake()
        {
            animator = GetComponent<Animator>();
        }
        
        public virtual void Init(IGameStatus gameStatus)
        {
            GameStatus = gameStatus;
        }

        private void OnAnimationComplete(ECameraTransition transition)
        {
            animationComplete?.Invoke(transition);
        }
        
        /// <summary>
        /// Holds one waiter at a time; each call to ExecuteTransition replaces it.
        /// </summary>
        private Action<ECameraTransition> animationComplete;
        public virtual IEnumerator ExecuteTransition(ECameraTransition transition)
        {
            // Without an Animator, the transition finishes at once.
            if (!animator)
            {
                yield break;
            }

            animator.SetTrigger(transition.ToString());

            bool complete = false;
        
            animationComplete = completedTransition =>
            {
                if (completedTransition == transition)
                {
                    complete = true;
                }
            };
        
            // There is no timeout: the wait ends only when the matching transition is reported,
            // and reports of other transitions are ignored.
            while (!complete)
            {
                yield return null;
            }
        }
    }
}
