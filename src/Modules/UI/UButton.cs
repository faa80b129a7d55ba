/*
 * Extends Unity's Button with click gating, an optional long press and tinting of extra graphics.
 * Every press and click first passes ValidateClickability, which rejects input while the button is
 * not interactable, during a click cooldown, while the UI module reports a transition, or after
 * the first click when singleClickOnly is set. A click sets hasSingleClicked and, if
 * delayBetweenClicks is positive, starts a cooldown coroutine; OnEnable clears both through
 * ResetClick. Pointer up, pointer exit, click and reset all raise the long-press release event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core.Interface;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Modules.UI
{
	[AddComponentMenu("UI/UButton")]
	public class UButton : Button
	{
		protected Coroutine clickDelayCoroutine;
		protected Coroutine longPressCoroutine;
		private IUIModule uiModule;
		[SerializeField] protected bool onlineRequirement;
		[SerializeField] private bool closeView;
		[SerializeField] protected bool colorWhenDisabled;
		[SerializeField] protected List<AdjustableGraphic> adjustedGraphics = new List<AdjustableGraphic>();
		[SerializeField] protected bool disabledOnTransition;
		[SerializeField] protected bool disabledWhenPromptActive;
		protected bool hasSingleClicked;
		[SerializeField] protected bool singleClickOnly;
		[SerializeField] protected bool supportLongPress;
		[SerializeField] private ButtonClickedEvent callOnLongPress = new ButtonClickedEvent();
		[SerializeField] [Range(0.2f, 5f)] protected float longPressDelay = 1.5f;
		[SerializeField] private ScreenHolder screenToLaunch = new ScreenHolder();
		private UEventHandler onLongPress = new UEventHandler();
		private UEventHandler onLongPressRelease = new UEventHandler();

		/// <summary>
		/// Gets the UI module- could be null
		/// </summary>
		private IUIModule UIModule
		{
			get
			{
				if (uiModule == null)
				{
					uiModule = GameEngine.Module<IUIModule>();
				}
				return uiModule;
			}
		}

		[SerializeField]
		[Range(0f, 5f)]
		protected float delayBetweenClicks;
		public static event ButtonClickAnalyticEventHandler OnClickAnalyticEvent;

		public delegate void ButtonClickAnalyticEventHandler(string tag);

		public ScreenHolder ScreenToLaunch => screenToLaunch;

		public UEventHandler OnLongPress
		{
			get
			{
				return onLongPress;
			}
			set
			{
				onLongPress = value;
			}
		}
		public UEventHandler OnLongPressRelease
		{
			get
			{
				return onLongPressRelease;
			}
			set
			{
				onLongPressRelease = value;
			}
		}

		public bool OnlineRequirement
		{
			get {
				return onlineRequirement;
			}
			set {
				onlineRequirement = value;
			}
		}

		private void Awake()
		{
			Initialize();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			ResetClick();
		}

		private void Colorize()
		{
			for (int i = 0; i < adjustedGraphics.Count; i++)
			{
				adjustedGraphics[i].AdjustColor(interactable);
			}
		}

		private void Initialize()
		{
			// Wires the Inspector's callOnLongPress to the code-side event, so invoking
			// onLongPress also runs it, unless the handler object is later replaced through the
			// setter.
			OnLongPress += delegate
			{
				callOnLongPress.Invoke();
			};
			if (colorWhenDisabled)
			{
				Colorize();
			}
		}

		private void OnClickLogic(PointerEventData eventData)
		{
			onLongPressRelease?.Invoke();
			base.OnPointerClick(eventData);
			if (closeView && GetComponentInParent<ScreenView>() != null)
			{
				_ = this.UIModule;
			}
			if (screenToLaunch.Screen != null)
			{
				_ = this.UIModule;
			}
		}

		public override bool IsInteractable()
		{
			// Unity's Selectable queries this to decide interactability, so the tint is refreshed
			// each time that happens and stays in step with the interactable flag.
			if (colorWhenDisabled)
			{
				Colorize();
			}
			return base.IsInteractable();
		}

		public override void OnPointerClick(PointerEventData eventData)
		{
			if (!ValidateClickability())
			{
				return;
			}
			hasSingleClicked = true;
			// Example: with delayBetweenClicks 0.5, a click at t=0 stores the coroutine, and any
			// press or click before t=0.5 is rejected because clickDelayCoroutine is not null.
			if (delayBetweenClicks > 0f)
			{
				clickDelayCoroutine = StartCoroutine(WaitForClickAsync());
			}
			OnClickLogic(eventData);
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			if (!ValidateClickability())
			{
				return;
			}
			if (supportLongPress)
			{
				if (longPressCoroutine != null)
				{
					// Restarts the timer so that only one long-press wait runs at a time.
					StopCoroutine(longPressCoroutine);
				}
				longPressCoroutine = StartCoroutine(WaitForLongPress(eventData));
			}
			base.OnPointerDown(eventData);
		}

		public override void OnPointerExit(PointerEventData eventData)
		{
			if (longPressCoroutine != null)
			{
				StopCoroutine(longPressCoroutine);
			}
			onLongPressRelease?.Invoke();
			base.OnPointerExit(eventData);
		}

		public override void OnPointerUp(PointerEventData eventData)
		{
			if (longPressCoroutine != null)
			{
				StopCoroutine(longPressCoroutine);
			}
			onLongPressRelease?.Invoke();
			base.OnPointerUp(eventData);
		}

		public void ResetClick()
		{
			// Also stops a pending cooldown, so re-enabling the button makes it clickable at once.
			hasSingleClicked = false;
			if (clickDelayCoroutine != null)
			{
				StopCoroutine(clickDelayCoroutine);
				clickDelayCoroutine = null;
			}
			onLongPressRelease?.Invoke();
		}

		private void SendAnalyticButtonClicked(string tag)
		{
			if (UButton.OnClickAnalyticEvent != null)
			{
				UButton.OnClickAnalyticEvent(tag);
			}
		}

		protected virtual bool ValidateClickability()
		{
			if (!interactable)
			{
				return false;
			}
			if (clickDelayCoroutine != null)
			{
				return false;
			}
			if (UIModule != null && UIModule.IsTransitioning())
			{
				return false;
			}
			if (singleClickOnly && hasSingleClicked)
			{
				return false;
			}
			return true;
		}

		protected IEnumerator WaitForClickAsync()
		{
			yield return new WaitForSeconds(delayBetweenClicks);
			clickDelayCoroutine = null;
		}

		private IEnumerator WaitForLongPress(PointerEventData eventData)
		{
			yield return new WaitForSeconds(longPressDelay);
			// Example: with longPressDelay 1.5, holding for 1.5 seconds without release or exit
			// reaches this line; clearing eligibleForClick stops the later release from counting
			// as a click.
			eventData.eligibleForClick = false;
			if (longPressCoroutine != null)
			{
				StopCoroutine(longPressCoroutine);
			}
			longPressCoroutine = null;
			if (onLongPress != null)
			{
				onLongPress.Invoke();
			}
		}
	}
}
