/*
 * Exercises the sound module through a booted game that has reached the title screen, with Host
 * advancing frames and time. Each test checks results in two ways: the lines the game writes to
 * its log, and the live AudioSource objects. The tests cover the SFX setting surviving a relaunch,
 * refused plays of capped or unknown sounds, replaying after a stop or a mid-load destroy, pausing
 * when the app goes to the background, and a paused sound outliving its clip's length.
 */
using System.Collections;
using System.Linq;
using Modules.Sound;
using Modules.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	public class SoundModuleTests
	{
		/// <summary>
		/// Takes the latest button-sound line from the log. Last throws when no such line exists,
		/// so a button must have been clicked first.
		/// </summary>
		private static string LastButtonSound(GameBoot game) => game.Log.Last(l => l.StartsWith("[sound] play SFX_Button_Generic"));

		[Fact]
		public void TheSfxSettingMutesButtonSoundsAtOnceAndAfterARelaunchButNotTheMusic()
		{
			var game = new GameBoot().ReachTitle();
			game.OpenSettings();
			game.Click("SfxToggle");
			game.Click("TermsButton");
			Host.Run(0.5f);
			// Volume 0.00 means the toggle took effect on the very next click. The Ambiance
			// modifier is checked to be 0 as well.
			Assert.Equal("[sound] play SFX_Button_Generic volume 0.00", LastButtonSound(game));
			Assert.Equal(0, GameEngine.Module<ISoundModule>().GetVolumeModifier(ESoundType.Ambiance));

			// A second boot on the same DataPath acts as a relaunch that reads the saved setting.
			// Music still logs 0.80, while the click that opens settings already logs 0.00.
			var again = new GameBoot(game.DataPath).ReachTitle();
			Assert.True(again.Logged("[sound] play music_menu volume 0.80"));
			again.OpenSettings();
			Assert.Equal("[sound] play SFX_Button_Generic volume 0.00", LastButtonSound(again));

			again.Click("SfxToggle");
			Assert.True(again.Logged("[flurry] sound_effects {toggle=on, source=settings}"));
			again.Click("TermsButton");
			Host.Run(0.5f);
			Assert.Equal("[sound] play SFX_Button_Generic volume 1.00", LastButtonSound(again));
		}

		[Fact]
		public void AnAlreadyPlayingCappedSoundAndUnknownIdsPlayNothing()
		{
			var game = new GameBoot().ReachTitle();
			ISoundModule sound = GameEngine.Module<ISoundModule>();

			// music_menu is already playing from the title, so the cap refuses it with null. An
			// unknown id logs the database miss, and an empty id also yields null.
			Assert.Null(sound.PlaySound("music_menu"));
			Assert.Null(sound.PlaySound("no_such_sound"));
			Assert.True(game.Logged("Cannot play sound. Missing in database: no_such_sound"));
			Assert.Null(sound.PlaySound(""));
			Host.Run(1);

			// Exactly one playing music_menu source proves none of the refused calls started a
			// copy.
			Assert.Single(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name == "music_menu");
		}

		[Fact]
		public void AStoppedCappedSoundOrOneDestroyedWhileLoadingMayPlayAgainOnlyOnce()
		{
			new GameBoot().ReachTitle();
			ISoundModule sound = GameEngine.Module<ISoundModule>();

			sound.StopSoundGroup(new Core.DataTypes.Id.SoundId("music_menu"));
			// Two seconds let the stopped group finish before it is played again.
			Host.Run(2);
			// Destroyed in the frame it was asked for, while its clip loads.
			IEnumerator PlayAndDestroy() { yield return null; Object.Destroy(sound.PlaySound("music_menu").gameObject); }
			GameEngine.CoroutineRunner(PlayAndDestroy());
			Host.Run(1);
			// After the mid-load destroy, the cap lets exactly one new play through and refuses
			// the second one in the same frame.
			Assert.NotNull(sound.PlaySound("music_menu"));
			Assert.Null(sound.PlaySound("music_menu"));
			Host.Run(1);

			Assert.Single(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name == "music_menu");
		}

		[Fact]
		public void TheAppSentToTheBackgroundPausesTheMusicAndItGoesOnFromWhereItWas()
		{
			var game = new GameBoot().ReachTitle();
			AudioSource music = Object.FindObjectsOfType<AudioSource>().Single(s => s.isPlaying && s.clip.name == "music_menu");
			float at = music.time;

			Host.SendApplicationPause(true);
			Assert.False(music.isPlaying);
			// The pause log prints the position rounded to two decimals.
			Assert.True(game.Logged($"[sound] pause music_menu at {at:0.00} s"));
			// Some platforms put the playback back to its start while the app is away.
			music.time = 0;

			Host.SendApplicationPause(false);
			Assert.True(music.isPlaying);
			// Resuming puts back the stored time, even though the position was reset to 0 while
			// paused.
			Assert.Equal(at, music.time);
			Host.Run(1);
			// One second later the time has advanced by one, compared to two decimals.
			Assert.Equal(at + 1, music.time, 2);
		}

		[Fact]
		public void APausedSoundIsKeptAndEndsWhenItsClipHasPlayed()
		{
			new GameBoot().ReachTitle();
			SoundObject button = GameEngine.Module<ISoundModule>().PlaySound("SFX_Button_Generic");
			Host.Run(0.1f);
			button.Pause(true);
			Host.Run(1);
			// Unity's overloaded equality makes a destroyed object compare equal to null, so this
			// shows the paused sound survived past its clip length.
			Assert.True(button != null);
			button.Pause(false);
			Host.Run(1);
			// Once unpaused, the clip plays out and the sound object destroys itself.
			Assert.True(button == null);
		}
	}
}
