/*
 * Plays and stops sounds as the Animator on the same object enters and exits named states. Awake
 * hashes each toggle's state name once. OnEnable subscribes to every AnimatorStateBehaviour on the
 * animator, and OnDisable removes those handlers. Entering a state plays the sound of every
 * matching toggle; exiting stops the sound group only for matching toggles marked stopOnExit.
 */
using System;
using System.Linq;
using Core.DataTypes.Id;
using UnityEngine;
using Util;

namespace Modules.Sound
{
    public class ToggleSfxWithAnimatorState : MonoBehaviour
    {
        [SerializeField]
        private SfxToggle[] toggles;

        private ISoundModule soundModule;
        private Animator animator;
        private AnimatorStateBehaviour[] behaviours;
        private Tuple<int, SfxToggle>[] listeners;

        private void Awake()
        {
            soundModule = GameEngine.Module<ISoundModule>();
            animator = GetComponent<Animator>();
            // Names are hashed with Animator.StringToHash so they can be compared with the state
            // hashes the behaviours report. Awake runs before OnEnable, so this list is ready
            // before any event arrives.
            listeners = toggles.Select(toggle => new Tuple<int, SfxToggle>(Animator.StringToHash(toggle.StateName), toggle)).ToArray();
        }
        
        private void OnEnable()
        {
            // The behaviours are fetched again on each enable, and the array is cleared on
            // disable, so a later enable subscribes once to the current set.
            behaviours = animator.GetBehaviours<AnimatorStateBehaviour>();
            foreach (var behaviour in behaviours)
            {
                behaviour.OnEnterState += OnStateEnter;
                behaviour.OnExitState += OnExitState;
            }
        }
        
        private void OnDisable()
        {
            // Skips unsubscribing when nothing is subscribed.
            if (behaviours == null) return;
            foreach (var behaviour in behaviours)
            {
                behaviour.OnEnterState -= OnStateEnter;
                behaviour.OnExitState -= OnExitState;
            }

            behaviours = null;
        }

        private void OnStateEnter(int stateHash)
        {
            // Several toggles may share a state, and each one fires. A state with no toggle does
            // nothing.
            foreach (var sfx in listeners.Where(listener => listener.Item1 == stateHash).Select(listener => listener.Item2.SoundId))
            {
                ToggleSfx(true, sfx);
            }
        }

        private void OnExitState(int stateHash)
        {
            // Toggles without StopOnExit keep their sound playing after the state ends.
            foreach (var sfx in listeners.Where(listener => listener.Item1 == stateHash && listener.Item2.StopOnExit).Select(listener => listener.Item2.SoundId))
            {
                ToggleSfx(false, sfx);
            }
        }

        private void ToggleSfx(bool play, SoundId soundId)
        {
            if (play)
            {
                // If no sound module was found, both calls are skipped silently.
                soundModule?.PlaySound(soundId);
            }
            else
            {
                soundModule?.StopSoundGroup(soundId);
            }
        }

        [Serializable]
        private class SfxToggle
        {
            [SerializeField]
            private SoundId soundId;
            [SerializeField]
            private string stateName;
            [SerializeField]
            private bool stopOnExit;
            
            public SoundId SoundId => soundId;
            public string StateName => stateName;
            public bool StopOnExit => stopOnExit;
        }
    }
}
