/*
 * Base for canvas-bound screens whose setup runs as a coroutine and whose per-frame work starts
 * only after setup finishes. Init stores the view info, waits for the subclass's
 * Initialize_Internal, then sets IsInitialized, and that flag gates Update_Internal. The Unity
 * lifecycle methods are sealed, so subclasses hook in through the _Internal overrides and the On*
 * callbacks. Intro, Outro and SkipIntro drive the optional animator and wait for it to reach a
 * named state, ending at once when no animator is set.
 */
using System;
using System.Collections;
using Core.Interface;
using UnityEngine;

namespace Modules.UI
{
	[RequireComponent(typeof(Canvas))]
	public abstract class ScreenView : MonoSealer, IScreenView
	{
		/// <summary>
		/// Back raises the onBack event first and this delegate second; either may have no
		/// subscribers.
		/// </summary>
		public Action OnBackRequested;
		[SerializeField] private Animator animator;
		private IScreenViewInfo viewInfo;

		public event Action onBack;

		protected abstract IEnumerator Initialize_Internal();

		public bool IsInitialized {get;set;}

		public EScreen ScreenType {get;set;}

		public GameObject Visual => gameObject;

		public IScreenViewInfo ViewInfo => viewInfo;

		protected sealed override void Awake()
		{
		}

		protected sealed override void OnDestroy()
		{
			OnDestroy_Internal();
		}

		protected sealed override void Start()
		{
		}

		protected sealed override void Update()
		{
			if (IsInitialized)
			{
				Update_Internal();
			}
		}

		/// <summary>
		/// Must be run as a coroutine to its end; until then IsInitialized stays false and Update
		/// skips Update_Internal.
		/// </summary>
		public IEnumerator Init(IScreenViewInfo viewInfo)
		{
			this.viewInfo = viewInfo;
			yield return Initialize_Internal();
			IsInitialized = true;
		}

		public virtual void Back()
		{
			onBack?.Invoke();
			OnBackRequested?.Invoke();
		}

		public virtual IEnumerator Intro(string trigger = "Intro")
		{
			if (animator == null)
			{
				yield break;
			}
			animator.SetTrigger(trigger);
			// Forwards each step of the wait for the "Idle" state and stops early if the animator
			// is destroyed mid-wait; the finally block disposes the inner enumerator however the
			// loop ends.
			IEnumerator enumerator = new WaitForAnimatorState(animator, "Idle").GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					object current = enumerator.Current;
					if (animator == null)
					{
						break;
					}
					yield return current;
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}

		public virtual void OnHide()
		{
			UISettings.ConditionalDebug("View::OnHide | " + base.name);
		}

		public virtual void OnHidden()
		{
			UISettings.ConditionalDebug("View::OnHidden | " + base.name);
		}

		public virtual void OnLoaded()
		{
			UISettings.ConditionalDebug("View::OnLoaded | " + base.name);
		}

		public virtual void OnReveal()
		{
			UISettings.ConditionalDebug("View::OnReveal | " + base.name);
		}

		public virtual void OnRevealed()
		{
			UISettings.ConditionalDebug("View::OnRevealed | " + base.name);
		}

		public virtual IEnumerator Outro(string trigger = "Outro")
		{
			if (animator == null)
			{
				yield break;
			}
			animator.SetTrigger(trigger);
			IEnumerator enumerator = new WaitForAnimatorState(animator, "Done").GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					object current = enumerator.Current;
					if (animator == null)
					{
						break;
					}
					yield return current;
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}

		public virtual IEnumerator SkipIntro(string stateName = "Intro")
		{
			if (animator == null)
			{
				yield break;
			}
			// Plays the state on layer 0 at normalized time 1, which is its end, then waits for
			// "Idle"; this wait also stops if the animator's object is deactivated.
			animator.Play(stateName, 0, 1f);
			IEnumerator enumerator = new WaitForAnimatorState(animator, "Idle").GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					object current = enumerator.Current;
					if (animator == null || !animator.gameObject.activeSelf)
					{
						break;
					}
					yield return current;
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}

		protected virtual void OnDestroy_Internal()
		{
		}

		protected virtual void Update_Internal()
		{
		}
	}
}
