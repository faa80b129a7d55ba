/*
 * Drives the launch sequence and the title and settings menus through GameBoot, checking each step
 * by logged lines, by the views the UI module reports and by the text and animator state of named
 * objects. A second GameBoot on the same data path stands for a relaunch, which is how kept
 * bundles and stored sound settings are checked. Start leads from the title through how-to-play
 * into the main sequence, and a click that arrives before the title finishes revealing does not
 * start it.
 */
using System.Linq;
using Core.Interface;
using Modules.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	public class LaunchTests
	{
		[Fact]
		public void LaunchReachesTheTitleAndASecondLaunchDownloadsNothing()
		{
			var game = new GameBoot();
			// On a first launch with an empty data path, the default scene loads within five
			// seconds and bundles are downloaded.
			Assert.True(game.RunUntilLogged("[scene] loaded default", 5));
			Assert.True(game.Logged("[bundles] downloading"));
			Assert.False(string.IsNullOrEmpty(GameBoot.Text("FunFactDescription")));

			Assert.True(Host.RunUntil(() => GameObject.Find("AppLaunchScreen") == null, 30));
			// The launch screen stays for at least five seconds even once loading is done.
			Assert.True(Time.realtimeSinceStartup >= 5f, "the launch screen left before five seconds");
			game.ReachTitle();
			Assert.True(SceneManager.GetSceneByName("titlescreen").isLoaded);
			Assert.True(game.Logged("[flurry] PV_Title_Screen"));
			Assert.True(game.Logged("[sound] play music_menu"));
			int transitionShown = game.Log.FindIndex(l => l.Contains("View::OnRevealed | SceneTransitionScreen"));
			int titleShown = game.Log.FindIndex(l => l.Contains("View::OnReveal | TitleScreen"));
			// Also requires the transition's reveal to be logged at all, at index 0 or more, and
			// no later than the title's reveal begins.
			Assert.InRange(transitionShown, 0, titleShown);

			// Same data path, so the downloaded bundles are found and nothing is fetched again.
			var again = new GameBoot(game.DataPath).ReachTitle();
			Assert.True(again.Logged("[bundles] up to date"));
			Assert.False(again.Logged("[bundles] downloading"));
		}

		[Fact]
		public void NextFunFactShowsTheNextFact()
		{
			var game = new GameBoot();
			Host.Run(1);
			string first = GameBoot.Text("FunFactDescription");

			game.Click("NextFunFactButton");
			Host.Run(1);

			Assert.NotEqual(first, GameBoot.Text("FunFactDescription"));
		}
	}

	public class TitleAndSettingsTests
	{
		[Fact]
		public void SettingsOpensFromTheTitleAndClosesBackToIt()
		{
			var game = new GameBoot().ReachTitle();

			game.OpenSettings();
			game.Click("CloseButton");

			// Closing unloads the settings view rather than only hiding it, and the title stays
			// revealed.
			Assert.True(Host.RunUntil(() => !GameBoot.UI.IsViewLoaded(EScreen.SettingsScreen), 5));
			Assert.True(GameBoot.UI.IsViewRevealed(EScreen.TitleScreenView));
		}

		[Fact]
		public void SoundTogglesAreSentStoredAndAppliedToPlayingSounds()
		{
			var game = new GameBoot().ReachTitle();
			AudioSource music = Object.FindObjectsOfType<AudioSource>().Single(s => s.isPlaying && s.clip.name == "music_menu");
			float volume = music.volume;
			game.OpenSettings();

			game.Click("MusicToggle");
			game.Click("SfxToggle");

			Assert.True(game.Logged("[flurry] music {toggle=off, source=settings}"));
			Assert.True(game.Logged("[flurry] sound_effects {toggle=off, source=settings}"));
			// Both toggles store 0 under their prefs keys; the 100 default would only come back if
			// a key were missing.
			Assert.Equal(0, PlayerPrefs.GetInt("Music", 100));
			Assert.Equal(0, PlayerPrefs.GetInt("Sfx", 100));
			Assert.Equal(0f, music.volume);

			game.Click("MusicToggle");
			Assert.True(game.Logged("[flurry] music {toggle=on, source=settings}"));
			// Turning music back on restores the volume it had before.
			Assert.Equal(volume, music.volume);
			// Left off before the relaunch, so the next boot must start the menu music at 0.00.
			game.Click("MusicToggle");

			var again = new GameBoot(game.DataPath).ReachTitle();
			Assert.True(again.Logged("[sound] play music_menu volume 0.00"));
		}

		[Fact]
		public void LegalLinksAreSentAndOpened()
		{
			var game = new GameBoot().ReachTitle();
			game.OpenSettings();

			game.Click("TermsButton");
			game.Click("PrivacyButton");

			// Each legal button logs its event and opens its address, which shows as a [url] line.
			Assert.True(game.Logged("[flurry] settings {menutap=Terms of Use}"));
			Assert.True(game.Logged("[url] https://www.planeco.example/en/toolbar/terms-of-use.html"));
			Assert.True(game.Logged("[flurry] settings {menutap=Privacy Policy}"));
			Assert.True(game.Logged("[url] https://commercial.planeco.example/en/privacy-policy"));
		}

		[Fact]
		public void TutorialFromSettingsClosesOnAnyKeyWithoutStarting()
		{
			var game = new GameBoot().ReachTitle();
			game.OpenSettings();

			game.Click("HowToPlayButton");
			Assert.True(game.RunUntilRevealed(EScreen.HowToPlayScreen));
			game.Key(KeyCode.Space);

			// Any key closes the tutorial opened from settings without logging the briefing event
			// that starts a run.
			Assert.True(Host.RunUntil(() => !GameBoot.UI.IsViewLoaded(EScreen.HowToPlayScreen), 5));
			Assert.False(game.Logged("briefing_continue"));
			Assert.True(GameBoot.UI.IsViewRevealed(EScreen.SettingsScreen));
		}
	}

	public class StartTests
	{
		[Fact]
		public void StartOpensHowToPlayWhoseKeyStartsTheMainSequence()
		{
			var game = new GameBoot().ReachTitle();

			game.Click("StartButton");
			Assert.True(game.Logged("[flurry] start {}"));
			Assert.True(game.RunUntilRevealed(EScreen.HowToPlayScreen));
			// The title view is unloaded once how-to-play is up.
			Assert.True(Host.RunUntil(() => !GameBoot.UI.IsViewLoaded(EScreen.TitleScreenView), 5));

			game.Key(KeyCode.Return);

			Assert.True(game.Logged("[flurry] briefing_continue {}"));
			// The main sequence spawns an accelerometer controller from a prefab, hence the
			// (Clone) suffix.
			Assert.Contains(Object.FindObjectsOfType<Modules.Inputs.Listeners.AccelerometerInputController>(), c => c.name.EndsWith("(Clone)"));
			Assert.True(game.Logged("[sound] stop music_menu"));
		}

		[Fact]
		public void AClickBeforeTheTitleIsRevealedOnlyArmsStart()
		{
			var game = new GameBoot();
			// The title's reveal has begun but not finished.
			Assert.True(game.RunUntilLogged("View::OnReveal | TitleScreen"));
			Assert.False(GameBoot.UI.IsViewRevealed(EScreen.TitleScreenView));

			game.Click("StartButton");
			Assert.False(game.Logged("[flurry] start"));
			// The click logs no start and leaves the title's animator in Idle.
			Assert.True(GameObject.Find("TitleScreen(Clone)").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"));

			// A second click, with no wait in between, does start.
			game.Click("StartButton");
			Assert.True(game.Logged("[flurry] start {}"));
		}
	}
}
