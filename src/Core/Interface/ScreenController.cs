/*
 * Base class for screen controllers. It seals Unity's Awake, Start, Update and OnDestroy, so
 * subclasses hook in through Initialize_Internal, Update_Internal and OnDestroy_Internal instead.
 * The Init coroutine stores the view, the infos and the UI module, subscribes OnBack, runs the
 * subclass setup and then the view's Init, and only then sets IsInitialized. Update_Internal is
 * skipped until that flag is set. OnReveal records a start time and OnHide logs the time that has
 * passed since then.
 */
using System;
using System.Collections;
using Torrotor;
using Modules.UI;
using UnityEngine;

namespace Core.Interface
{
	public abstract class ScreenController : MonoSealer, IScreenController
	{
		protected IScreenControllerInfo controllerInfo;
		protected IScreenView view;
		protected IScreenViewInfo viewInfo;
		protected IUIModule uiModule;

		public bool IsInitialized { get; set; }
		public EScreen ScreenType { get; set; }

		private float initialTime;

		protected sealed override void Awake() { }

		protected sealed override void OnDestroy()
		{
			OnDestroy_Internal();
		}

		protected sealed override void Start() { }

		protected sealed override void Update()
		{
			// This guard keeps Update_Internal from running while Init is still waiting on either
			// coroutine.
			if (IsInitialized)
			{
				Update_Internal();
			}
		}

		public IEnumerator Init(IScreenView view, IScreenViewInfo viewInfo, IScreenControllerInfo controllerInfo)
		{
			uiModule = GameEngine.Module<IUIModule>();
			this.controllerInfo = controllerInfo;
			this.viewInfo = viewInfo;
			this.view = view;

			// The back handler is attached before initialization, so OnBack can fire while Init is
			// still yielding.
			view.onBack += OnBack;
			yield return Initialize_Internal();
			yield return view.Init(viewInfo);

			IsInitialized = true;
		}

		protected abstract IEnumerator Initialize_Internal();

		protected void CloseSelf(CloseViewParameters specialParameters = default(CloseViewParameters))
		{
			// CloseSelf relies on ScreenType being set by the code that creates the controller;
			// the controller never assigns it itself.
			uiModule.CloseView(ScreenType, specialParameters);
		}

		protected virtual void OnBack() { }
		public virtual void OnHidden()
		{
			UISettings.ConditionalDebug("Controller::OnHidden | " + name);
		}

		public virtual void OnHide()
		{
			AnalyticEndLogging();
			UISettings.ConditionalDebug("Controller::OnHide | " + name);
		}

		public virtual void OnLoaded()
		{
			UISettings.ConditionalDebug("Controller::OnLoaded | " + name);
		}
		public virtual void OnReveal()
		{
			AnalyticStartLogging();
			UISettings.ConditionalDebug("Controller::OnReveal | " + name);
		}

		public virtual void OnRevealed()
		{
			UISettings.ConditionalDebug("Controller::OnRevealed | " + name);
		}

		protected virtual void OnDestroy_Internal() { }
		protected virtual void Update_Internal() { }

		private void AnalyticEndLogging()
		{
			// realtimeSinceStartup ignores time scale. If revealed at 12.5 s and hidden at 20 s,
			// the span is 00:00:07.5. When OnHide comes without an earlier OnReveal, initialTime
			// is still 0 and the span is the whole time since startup.
			TimeSpan span = TimeSpan.FromSeconds(Time.realtimeSinceStartup - initialTime);
			UISettings.ConditionalDebug("View::AnalyticEndLogging | Time spent in " + GetType() + " : " + span);
		}

		private void AnalyticStartLogging()
		{
			initialTime = Time.realtimeSinceStartup;
		}
	}
}
