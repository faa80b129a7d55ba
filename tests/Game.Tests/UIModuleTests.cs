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
		private static int Order(string name) => GameObject.Find(name).GetComponent<Canvas>().sortingOrder;

		[Fact]
		public void ShowingOrClosingAScreenAgainWhileItMovesIsRefusedWithAWarning()
		{
			var game = new GameBoot().ReachTitle();
			IUIModule ui = GameBoot.UI;

			game.Click("SettingsButton");
			ui.ShowView(EScreen.SettingsScreen, EViewLayer.Prompt);
			Assert.True(game.Logged("Trying to show a view that is already in transition. Type : SettingsScreen"));
			Assert.True(game.RunUntilRevealed(EScreen.SettingsScreen));

			ui.ShowView(EScreen.SettingsScreen, EViewLayer.Prompt);
			Host.Run(1);
			Assert.True(game.Logged("Trying to show an already existing screen. Type : SettingsScreen"));
			Assert.Single(Object.FindObjectsOfType<SettingsScreenView>());
			Assert.True(ui.IsViewRevealed(EScreen.SettingsScreen));

			game.Click("CloseButton");
			ui.CloseView(EScreen.SettingsScreen);
			Assert.True(game.Logged("Trying to close a view (SettingsScreen) that is already in transition."));
			Assert.True(Host.RunUntil(() => !ui.IsViewLoaded(EScreen.SettingsScreen) && !ui.IsTransitioning(), 5));
			Assert.Empty(Object.FindObjectsOfType<SettingsScreenView>());
			Assert.True(ui.IsViewRevealed(EScreen.TitleScreenView));
			Assert.DoesNotContain(game.Log, line => line.Contains("Exception"));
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
			Assert.True(title < settings && settings < howTo && howTo < 3000, $"{title} {settings} {howTo}");
			Assert.InRange(Order("CinematicBarsScreen(Clone)"), 3000, 3999);

			game.Key(KeyCode.Space);
			Assert.True(Host.RunUntil(() => !GameBoot.UI.IsViewLoaded(EScreen.HowToPlayScreen), 5));
			game.Click("CloseButton");
			Assert.True(Host.RunUntil(() => !GameBoot.UI.IsViewLoaded(EScreen.SettingsScreen), 5));
			game.OpenSettings();

			Assert.True(Order("TitleScreen(Clone)") < Order("SettingsScreen(Clone)"), "a reopened settings screen draws below the title");
		}
	}
}
