/*
 * Boots the game against a temporary copy of the Resources folder whose buildinfo.txt is replaced.
 * This checks how the bundle source key is read and what happens when that source is broken. The
 * launch screen's tap is checked too: it is ignored while loading and leaves early once loading is
 * done.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LauncherTests
	{
		/// <summary>Boots the game with a copy of the Resources whose buildinfo holds the given text.</summary>
		private static GameBoot BootWithBuildInfo(string buildInfo)
		{
			// Restored in finally even if the boot fails, so later boots read the real resources.
			string saved = Host.ResourcesPath;
			string copy = Directory.CreateTempSubdirectory().FullName;
			foreach (string file in Directory.GetFiles(saved, "*", SearchOption.AllDirectories))
			{
				string target = Path.Combine(copy, Path.GetRelativePath(saved, file));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target);
			}
			File.WriteAllText(Path.Combine(copy, "buildinfo.txt"), buildInfo);
			Host.ResourcesPath = copy;
			try
			{
				var game = new GameBoot();
				// Stepped before the path is restored, so code run in this first frame sees the
				// copied resources.
				Host.Step();
				return game;
			}
			finally
			{
				Host.ResourcesPath = saved;
			}
		}

		[Fact]
		public void TheBundleSourceKeyIsReadInAnyCaseDespiteUnknownKeysAndWindowsLineEnds()
		{
			// Upper-case key, CRLF line ends, an unknown key and a commented-out lower-case key
			// with a wrong path; only the live key may be used.
			var game = BootWithBuildInfo(
				"# build settings\r\nAB_SOURCE=" + Host.StreamingAssetsPath + "\r\nunknown_key=1\r\n#ab_source=/wrong\r\nenvironment=dev\r\n");

			Assert.True(game.RunUntilLogged("[scene] loaded default", 5));
			Assert.True(game.Logged("[bundles] downloading"));
		}

		[Fact]
		public void ABrokenBundleSourceIsLoggedAndNoModuleStarts()
		{
			var game = BootWithBuildInfo("ab_source=/nonexistent/bundles\n");

			Host.Run(8);

			Assert.True(game.Logged("sourceUnavailable"));
			Assert.True(game.Logged("bundle list not found: /nonexistent/bundles"));
			// A failed update stops the launcher: no engine object, no bundle loads, and the
			// loading screen stays.
			Assert.True(GameObject.Find("GameEngine") == null, "the engine was created after a failed update");
			Assert.False(game.Logged("[bundles] load "));
			Assert.True(GameObject.Find("AppLaunchScreen") != null, "the loading screen left after a failed update");
		}

		[Fact]
		public void ATapLeavesTheLaunchScreenOnlyOnceLoadingIsComplete()
		{
			var game = new GameBoot();
			Host.Step();
			game.Click("SkipButton");
			Assert.True(game.RunUntilLogged("[sound] play music_menu", 4));
			Host.Run(0.5f);
			// The earlier tap was dropped rather than kept for when loading ends.
			Assert.False(game.Logged("SceneTransitionScreen"), "a tap during loading was kept");

			game.Click("SkipButton");

			Assert.True(Host.RunUntil(() => GameObject.Find("AppLaunchScreen") == null, 2));
			// Real time under five seconds shows the tap cut the launch screen's minimum stay.
			Assert.True(Time.realtimeSinceStartup < 5f, "a tap after loading did not leave before five seconds");
			game.ReachTitle();
		}
	}
}
