/*
 * A button that holds an on/off state, shows it through an Animator and may belong to a
 * UToggleGroup. A click must pass ValidateClickability, and it then flips the state through
 * SetToggleValue. SetToggleValue notifies the group when the button turns on, raises the toggle
 * events and refreshes the clips. Two clips are tracked separately, one for interactable versus
 * disabled and one for on versus off, and each has a string recording the clip last played. The
 * group switches its other toggles off whenever one turns on.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Modules.UI
{
    [RequireComponent(typeof(Animator))]
    public class UToggleButton : UButton
    {
        private const string DisabledStateName = "Disabled";
        private const string EnabledStateName = "Enabled";
        private const string OffStateName = "Off";
        private const string OnStateName = "On";

        /// <summary>
        /// Names of the clips last played for the on/off state and for the interactable state.
        /// PlayClip skips a clip whose name matches, and OnDisable clears both so the next enable
        /// plays them again.
        /// </summary>
        private string animationStateToggle = "";
        private string animationStateInteractable = "";

        [SerializeField]
        private AnimationClip disabledStateClip;
        [SerializeField]
        private AnimationClip enabledStateClip;
        [SerializeField]
        private AnimationClip offStateClip;
        [SerializeField]
        private AnimationClip onStateClip;
        [SerializeField]
        private UnityEngine.UI.Toggle.ToggleEvent onToggleEvent = new();
        [SerializeField]
        private Button.ButtonClickedEvent onToggledOnEvent = new();
        [SerializeField]
        private Button.ButtonClickedEvent onToggledOffEvent = new();
        [SerializeField]
        private UToggleGroup toggleGroup;
        /// <summary>
        /// When set, a button that is on refuses clicks, so only code or the group can switch it
        /// off.
        /// </summary>
        [SerializeField]
        private bool disabledWhenToggledOn;

        /// <summary>
        /// Script-side handlers. Start forwards each one to the matching inspector event, so
        /// listeners on either side receive the same call.
        /// </summary>
        private UEventHandler<bool> onToggleEventHandler = new();
        private UEventHandler onToggledOnEventHandler = new();
        private UEventHandler onToggledOffEventHandler = new();
        /// <summary>
        /// This handler is raised only from OnPointerClick, with the new state. A SetToggleValue
        /// call from code never raises it.
        /// </summary>
        private UEventHandler<bool> onPhysicalPointerClickEventHandler = new();

        /// <summary>
        /// The value is serialized and defaults to true, so a new button starts on.
        /// </summary>
        [SerializeField]
        private bool toggledOn = true;

        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);
        }

        public UEventHandler<bool> OnToggleEventHandler { get => onToggleEventHandler; set => onToggleEventHandler = value; }
        public UEventHandler OnToggledOnEventHandler { get => onToggledOnEventHandler; set => onToggledOnEventHandler = value; }
        public UEventHandler OnToggledOffEventHandler { get => onToggledOffEventHandler; set => onToggledOffEventHandler = value; }
        public UEventHandler<bool> OnPhysicalPointerClickEventHandler { get => onPhysicalPointerClickEventHandler; set => onPhysicalPointerClickEventHandler = value; }
        public bool ToggledOn => toggledOn;

        /// <summary>
        /// Each interactability query also refreshes the clips without forcing them, so a change to
        /// interactable is shown on the next query.
        /// </summary>
        public override bool IsInteractable()
        {
            UpdateDisplayedState(false);

            return base.IsInteractable();
        }

        public bool DisabledWhenToggledOn { get => disabledWhenToggledOn; }

        /// <summary>
        /// Listeners are wired here, so TriggerEvents calls made before Start reach only the script
        /// handlers. The serialized group is then registered, and it is notified if the button is
        /// on and active.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            onToggleEventHandler.AddListener(value =>
            {
                onToggleEvent.Invoke(value);
            });
            onToggledOnEventHandler.AddListener(() =>
            {
                onToggledOnEvent.Invoke();
            });
            onToggledOffEventHandler.AddListener(() =>
            {
                onToggledOffEvent.Invoke();
            });

            SetToggleGroup(toggleGroup);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The forced update makes the clips jump to their last frame on enable instead of
            // playing in.
            UpdateDisplayedState(true);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Clearing the recorded names makes the next UpdateDisplayedState replay both clips
            // even if the state did not change.
            animationStateToggle = "";
            animationStateInteractable = "";
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unregistering keeps the group from holding a destroyed button that NotifyToggleOn or
            // ClearAllToggles would later call.
            if (toggleGroup != null)
            {
                toggleGroup.UnregisterToggle(this);
            }
        }

        /// <summary>
        /// Samples the on/off clip and then the interactable clip at time 1 second directly on the
        /// GameObject, without going through the Animator.
        /// </summary>
        private void ForceTransitionInEditMode()
        {
            AnimationClip toPlayToggleClip = toggledOn ? onStateClip : offStateClip;
            SampleClip(toPlayToggleClip);
            AnimationClip toPlayInteractableClip = interactable ? enabledStateClip : disabledStateClip;
            SampleClip(toPlayInteractableClip);
        }

        /// <summary>
        /// A rejected click ends here with no state change and no event. Otherwise the base
        /// click-delay coroutine starts when delayBetweenClicks is positive, the state flips with
        /// events, and the physical-click handler receives the new state last.
        /// </summary>
        public override void OnPointerClick(PointerEventData eventData)
        {
            if (ValidateClickability() == false)
            {
                return;
            }

            hasSingleClicked = true;
            if (delayBetweenClicks > 0f)
            {
                clickDelayCoroutine = StartCoroutine(WaitForClickAsync());
            }
            ToggleWithSfx();

            onPhysicalPointerClickEventHandler?.Invoke(toggledOn);
        }

        /// <summary>
        /// Plays the clip's name as an Animator state from its start, or from its end (normalized
        /// time 1) when forced, and stores that name in state. The controller needs a state named
        /// like each clip. Nothing happens if the Animator's object is inactive, the clip is null,
        /// or the same clip was the last one played.
        /// </summary>
        private void PlayClip(AnimationClip clip, ref string state, bool forceTransition)
        {
            if (animator.gameObject.activeInHierarchy && clip != null && !state.Equals(clip.name))
            {
                animator.Play(clip.name, -1, forceTransition ? 1 : 0);
                state = clip.name;
            }
        }

        private void SampleClip(AnimationClip clip)
        {
            if (clip != null)
            {
                clip.SampleAnimation(gameObject, 1f);
            }
        }

        /// <summary>
        /// The button leaves the old group before joining the new one. If it is on and active, it
        /// then switches the new group's other toggles off. Passing null only leaves the current
        /// group, and passing the current group re-registers it.
        /// </summary>
        public void SetToggleGroup(UToggleGroup newGroup)
        {
            if (toggleGroup != null)
            {
                toggleGroup.UnregisterToggle(this);
            }

            if (newGroup != null)
            {
                newGroup.RegisterToggle(this);
            }

            if (newGroup != null && ToggledOn && IsActive())
            {
                newGroup.NotifyToggleOn(this);
            }

            toggleGroup = newGroup;
        }

        /// <summary>
        /// Only a real change updates the flag, notifies the group and, if requested, raises
        /// events. The display is refreshed on every call, so forceState can snap the clips even
        /// when the value is unchanged. Switching off never notifies the group.
        /// </summary>
        public void SetToggleValue(bool newValue, bool triggerEvents, bool forceState = false)
        {
            if (toggledOn != newValue)
            {
                toggledOn = newValue;

                if (ToggledOn)
                {
                    if (toggleGroup != null)
                    {
                        // The group switches the other toggles off, with their events, before this
                        // button's own events fire.
                        toggleGroup.NotifyToggleOn(this);
                    }

                }

                if (triggerEvents) { TriggerEvents(); }
            }

            UpdateDisplayedState(forceState);
        }

        public void Toggle()
        {
            SetToggleValue(!ToggledOn, true);
        }

        /// <summary>
        /// Has the same effect as Toggle; OnPointerClick calls this method.
        /// </summary>
        public void ToggleWithSfx()
        {
            SetToggleValue(!ToggledOn, true);
        }

        /// <summary>
        /// The bool handler fires first, then exactly one of the on or off handlers.
        /// </summary>
        private void TriggerEvents()
        {
            onToggleEventHandler.Invoke(toggledOn);

            if (ToggledOn)
            {
                onToggledOnEventHandler.Invoke();
            }
            else
            {
                onToggledOffEventHandler.Invoke();
            }
        }

        /// <summary>
        /// Returns early when there is no Animator or controller. Otherwise the interactable clip
        /// plays first, then the on/off clip; for example, a button that is interactable and off
        /// plays enabledStateClip and then offStateClip.
        /// </summary>
        public void UpdateDisplayedState(bool forceState)
        {
            if (animator == null || animator.runtimeAnimatorController == null)
            {
                return;
            }

            AnimationClip toPlayInteractableClip = interactable ? enabledStateClip : disabledStateClip;
            PlayClip(toPlayInteractableClip, ref animationStateInteractable, forceState);

            AnimationClip toPlayToggleClip = toggledOn ? onStateClip : offStateClip;
            PlayClip(toPlayToggleClip, ref animationStateToggle, forceState);
        }

        /// <summary>
        /// Starts from the base result and can only reject more. A button that is on refuses the
        /// click when disabledWhenToggledOn is set or its group forbids switch-off, so in such a
        /// group a click can only turn a button on.
        /// </summary>
        protected override bool ValidateClickability()
        {
            bool isValid = base.ValidateClickability();

            if (disabledWhenToggledOn && toggledOn)
            {
                isValid = false;
            }

            if (toggleGroup != null)
            {
                if (toggledOn && !toggleGroup.AllowSwitchOff)
                {
                    isValid = false;
                }
            }

            return isValid;
        }
    }
}
