using System.Collections.Generic;
using System.IO;
using System.Linq;
using Core.Interface;
using Modules.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Starts the game as the runner does (the launcher's prefab, in a fresh world with its own
	/// persistentDataPath) and keeps every line the game logs.
	/// </summary>
	public sealed class GameBoot
	{
		public readonly List<string> Log = new List<string>();
		public string DataPath { get; }

		public GameBoot(string dataPath = null)
		{
			DataPath = dataPath ?? Directory.CreateTempSubdirectory().FullName;
			Host.Reset(DataPath);
			// As in a fresh process, the debug console's statics (started, activated) start over.
			foreach (var field in typeof(AlleTo.DebugConsole.DebugConsole).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
				field.SetValue(null, field.FieldType == typeof(bool) ? false : null);
			Application.logMessageReceived += (message, stack, type) => Log.Add(message);
			Object.Instantiate(Resources.Load<GameObject>("AppLauncher"));
		}

		public static IUIModule UI => GameEngine.Module<IUIModule>();

		public bool Logged(string text) => Log.Any(line => line.Contains(text));

		public bool RunUntilLogged(string text, float maxSeconds = 30) => Host.RunUntil(() => Logged(text), maxSeconds);

		public bool RunUntilRevealed(EScreen screen, float maxSeconds = 30) =>
			Host.RunUntil(() => Logged("[sound] play music_menu") && UI.IsViewRevealed(screen) && !UI.IsTransitioning(), maxSeconds);

		public GameBoot ReachTitle()
		{
			Assert.True(RunUntilRevealed(EScreen.TitleScreenView), "the title screen is never revealed");
			return this;
		}

		public void OpenSettings()
		{
			Click("SettingsButton");
			Assert.True(RunUntilRevealed(EScreen.SettingsScreen), "the settings screen is never revealed");
		}

		public static readonly Vector3 Level = new Vector3(0, 0, -0.65f), Pull = new Vector3(0, 0, -0.3f);

		/// <summary>
		/// From the title into a run, the device held level, until the take-off HUD is up.
		/// </summary>
		public Modules.GameLoop.GameStatus StartRun()
		{
			ReachTitle();
			Click("StartButton");
			Assert.True(RunUntilRevealed(EScreen.HowToPlayScreen), "how-to-play is never revealed");
			Input.SetAcceleration(Level);
			Key(KeyCode.Return);
			Assert.True(Host.RunUntil(() => UI.IsViewRevealed(EScreen.TakeOffScreenView), 20), "the take-off HUD is never revealed");
			return (Modules.GameLoop.GameStatus)GameEngine.Module<Modules.GameLoop.IGameLoopModule>().ActiveInstance.GameStatus;
		}

		public void Click(string name)
		{
			GameObject target = GameObject.Find(name);
			Assert.True(target != null, $"no active object named {name}");
			Assert.True(PointerInput.Click(target), $"{name} takes no click");
			Host.Step();
		}

		public void Key(KeyCode key)
		{
			Input.SetKey(key, true);
			Host.Step();
			Input.SetKey(key, false);
			Host.Step();
		}

		public static string Text(string name) => GameObject.Find(name).GetComponent<TMPro.TMP_Text>().text;
	}
}
