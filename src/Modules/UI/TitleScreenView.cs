/*
 * Title screen that waits for a player and then starts a game through the how-to-play prompt. The
 * start label is shown only while the stunt control module is not waiting for a player. It follows
 * that module's updates from reveal until hide. A confirmed start raises StartGameClick and opens
 * the prompt with fixed input and sequence values and the start flag set.
 */
namespace Modules.UI
{
	using System;
	using System.Collections;
	using Core;
	using Core.DataTypes.Id;
	using UnityEngine;
	using UnityEngine.UI;

	public class TitleScreenView : ScreenView, ITitleScreenView
	{
		[SerializeField]
		private Dropdown dropDownInputs;
		[SerializeField]
		private Dropdown dropDownSequence;
		[SerializeField]
		private UButton debugPlayerBtn;
		[SerializeField]
		private UButton settingsButton;
		[SerializeField]
		private GameObject startButtonDesktop;
		[SerializeField]
		private GameObject startButtonMobile;

		/// <summary>
		/// Fixed choices passed to the how-to-play prompt when a game starts.
		/// </summary>
		private InputId SelectedInput => new InputId("accelerometer");
		private string SelectedSequence => "MainGameSequence";
        
		private readonly string[] sequences = new[]
		{
			"MainGameSequence",
			"InputTestingSequence",
			"LearjetTestingSequence",
			"CRJTestingSequence",
			"GlobalExpressTestingSequence",
			"FutureCRJTestingSequence"
		};

		private readonly Tuple<string, InputId>[] inputs = new[]
		{
			new Tuple<string, InputId>("Keyboard", new InputId("keyboard")),
			new Tuple<string, InputId>("Mouse", new InputId("mouse")),
			new Tuple<string, InputId>("GamePad", new InputId("gamepad0")),
			new Tuple<string, InputId>("Accelerometer", new InputId("accelerometer"))
		};

		private GameObject startText;

		public event Action StartGameClick;

		private Core.Interface.IUIModule uiModule;
		private bool canStart;
		private bool started;
		private StuntControls.IStuntControlModule stuntControlModule;

		protected override IEnumerator Initialize_Internal()
		{
			uiModule = GameEngine.Module<Core.Interface.IUIModule>();
			// The desktop start button may be unassigned, so it is checked before use; the mobile
			// one is required.
			if (startButtonDesktop)
			{
				startButtonDesktop.SetActive(false);
			}
			startButtonMobile.SetActive(false);
			stuntControlModule = GameEngine.Module<StuntControls.IStuntControlModule>();
			
			dropDownInputs.gameObject.SetActive(false);
			dropDownSequence.gameObject.SetActive(false);
			debugPlayerBtn.gameObject.SetActive(false);
			settingsButton.gameObject.SetActive(true);

			startText = startButtonMobile;
			// Applies the current waiting state once by hand, because the subscription that keeps
			// it updated is added only in OnRevealed.
			OnWaitingForPlayerUpdated(stuntControlModule.WaitingForPlayer);

			yield break;
		}

		public override void OnHide()
		{
			stuntControlModule.WaitingForPlayerUpdated -= OnWaitingForPlayerUpdated;
			base.OnHide();
		}

		private void OnWaitingForPlayerUpdated(bool waitingForPlayer)
		{
			startText.SetActive(!waitingForPlayer);
		}
		protected override void Update_Internal()
		{
			
		}

		public void StartGame()
		{
			// Blocks a second start and any start while the module still waits for a player.
			if (started || stuntControlModule.WaitingForPlayer) return;
			if (canStart)
			{
				GameEngine.Module<Analytics.IAnalyticsModule>().TrackEvent(new Analytics.AnalyticsStartEvent());
				started = true;
				StartGameClick?.Invoke();
				var prompt = new HowToPlayScreenViewInfo(SelectedInput, SelectedSequence, true);
				GameEngine.Module<Core.Interface.IUIModule>().ShowView(EScreen.HowToPlayScreen, EViewLayer.Prompt, null, prompt);
				
			}
			else
			{
				// If StartGame runs before OnRevealed, the first call only plays Idle and arms
				// canStart. The next call then starts the game.
				this.gameObject.GetComponent<Animator>().Play("Idle");
				canStart = true;
			}
		}

		public void UseDebugPlayer()
		{
			StartCoroutine(GameEngine.Module<Modules.StuntControls.IStuntControlModule>().CreateDebugPlayer());
		}

		public override void OnRevealed()
		{
			canStart = true;
			// Paired with the unsubscribe in OnHide, so updates reach the label only while the
			// screen is shown.
			stuntControlModule.WaitingForPlayerUpdated += OnWaitingForPlayerUpdated;
		}

		public void OnSettingsButtonClicked()
		{
			uiModule.ShowView(EScreen.SettingsScreen, EViewLayer.Prompt, null, null);
		}
	}
}
