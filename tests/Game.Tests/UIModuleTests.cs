/*
 * Exercises the UI module's view lifecycle on a game booted to the title screen. It checks that
 * showing or closing a view again during its transition is refused with a logged warning, and that
 * awaiting a refused show still completes. It checks that views recover after an aborted
 * replacement or a forced close, and that a view hidden without an outro ignores the back key. It
 * also checks that each layer's canvases sort within their own range.
 */
using System.Collections;
using System.Linq;
using Core.Interface;
using Modules.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	public class UIModuleTests
	{
		/// <summary>
		/// GameObject.Find returns null for a missing name, so an absent view fails here with an
		/// exception rather than an assertion.
		/// </summary>
		private static int Order(string name) => GameObject.Find(name).GetComponent<Canvas>().sortingOrder;

		[Fact]
		public void ShowingOrClosingAScreenAgainWhileItMovesIsRefusedWithAWarning()
		{
			var game = new GameBoot().ReachTitle();
			IUIModule ui = GameBoot.UI;

			game.Click("SettingsButton");
			// The click has already started the show, so this second request hits the
			// in-transition check.
			ui.ShowView(EScreen.SettingsScreen, EViewLayer.Prompt);
			Assert.True(game.Logged("Trying to show a view that is already in transition. Type : SettingsScreen"));
			Assert.True(game.RunUntilRevealed(EScreen.SettingsScreen));

			bool shown = false;
			// Once the screen is revealed, a further show is refused as already existing. The
			// awaited call must still finish, or shown would stay false.
			IEnumerator Await() { yield return ui.ShowViewAsync(EScreen.SettingsScreen, EViewLayer.Prompt); shown = true; }
			GameEngine.CoroutineRunner(Await());
			Host.Run(1);
			Assert.True(game.Logged("Trying to show an already existing screen. Type : SettingsScreen"));
			Assert.True(shown, "awaiting a refused show never ends");
			Assert.Single(Object.FindObjectsOfType<SettingsScreenView>());
			Assert.True(ui.IsViewRevealed(EScreen.SettingsScreen));

			game.Click("CloseButton");
			ui.CloseView(EScreen.SettingsScreen);
			Assert.True(game.Logged("Trying to close a view (SettingsScreen) that is already in transition."));
			// Waits, up to the limit of 5, for the screen to unload and for all transitions to
			// end.
			Assert.True(Host.RunUntil(() => !ui.IsViewLoaded(EScreen.SettingsScreen) && !ui.IsTransitioning(), 5));
			Assert.Empty(Object.FindObjectsOfType<SettingsScreenView>());
			Assert.True(ui.IsViewRevealed(EScreen.TitleScreenView));
			Assert.DoesNotContain(game.Log, line => line.Contains("Exception"));
		}

		[Fact]
		public void AMainViewLeftBehindByAnAbortedReplacementOrForcedClosedCanBeShownAgain()
		{
			var game = new GameBoot().ReachTitle();
			IUIModule ui = GameBoot.UI;
			ui.ShowView(EScreen.SettingsScreen);
			Assert.True(game.RunUntilRevealed(EScreen.SettingsScreen));

			ui.ShowView(EScreen.HowToPlayScreen);
			// A single frame leaves the replacement in mid-transition when it is force-closed.
			Host.Step();
			ui.CloseView(EScreen.HowToPlayScreen, new CloseViewParameters(forceTransition: true));
			Assert.True(Host.RunUntil(() => !ui.IsTransitioning(), 5), "the replaced main view stays in transition");

			// Force-closing a main view and showing it again must give a fully revealed screen,
			// not a stale entry.
			ui.CloseView(EScreen.SettingsScreen, new CloseViewParameters(forceTransition: true));
			Assert.True(Host.RunUntil(() => !ui.IsViewLoaded(EScreen.SettingsScreen), 5));
			ui.ShowView(EScreen.SettingsScreen);
			Assert.True(game.RunUntilRevealed(EScreen.SettingsScreen, 5), "the closed main view cannot be shown again");
		}

		[Fact]
		public void AViewHiddenWithoutOutroTakesNoBackPress()
		{
			var game = new GameBoot().ReachTitle();
			var ui = (UIModule)GameBoot.UI;
			ui.CloseView(EScreen.CinematicBarsScreenView, new CloseViewParameters(skipOutro: true));
			game.OpenSettings();
			bool back = false;
			ui.GetView<SettingsScreenView>(EScreen.SettingsScreen).OnBackRequested += () => back = true;
			// Hides settings with no outro, then presses Escape; the hidden view's OnBackRequested
			// must not fire.
			ui.HideView(EScreen.SettingsScreen, new HideViewParameters(skipOutro: true));
			game.Key(KeyCode.Escape);
			Assert.False(back, "the hidden screen takes the back press");
		}

		[Fact]
		public void PromptsDrawInOpeningOrderAboveEachOtherAndBelowTheModalBars()
		{
			var game = new GameBoot().ReachTitle();
			game.OpenSettings();
			game.Click("HowToPlayButton");
			game.RunUntilRevealed(EScreen.HowToPlayScreen);

			int title = Order("TitleScreen(Clone)"), settings = Order("SettingsScreen(Clone)"), howTo = Order("HowToPlayScreen(Clone)");
			Assert.InRange(title, 2000, 2999);
			// Prompts stack in opening order above the title, and all of them stay below 3000.
			Assert.True(title < settings && settings < howTo && howTo < 3000, $"{title} {settings} {howTo}");
			Assert.InRange(Order("CinematicBarsScreen(Clone)"), 3000, 3999);

			// Space closes the how-to screen here, and the test waits until it is unloaded.
			game.Key(KeyCode.Space);
			Assert.True(Host.RunUntil(() => !GameBoot.UI.IsViewLoaded(EScreen.HowToPlayScreen), 5));
			game.Click("CloseButton");
			Assert.True(Host.RunUntil(() => !GameBoot.UI.IsViewLoaded(EScreen.SettingsScreen), 5));
			game.OpenSettings();

			// Settings reopened after both prompts closed must still sort above the title.
			Assert.True(Order("TitleScreen(Clone)") < Order("SettingsScreen(Clone)"), "a reopened settings screen draws below the title");
		}
	}
}
