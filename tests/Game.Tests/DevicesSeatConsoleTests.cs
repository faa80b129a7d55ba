/*
 * Covers four areas of the booted game: the input devices and how the session's input settings
 * clamp them, the seat and server values read at start-up, HTTP requests sent through the network
 * module to a local one-shot listener, and the in-game debug console. The network cases boot the
 * game with the server environment variable set, send one score POST and then pump frames until
 * the response enumerator finishes. The console cases open it with Ctrl+Shift+D and check
 * GUI.Drawn after each recorded press or typed text, each followed by Host.Step so the console
 * handles it in a frame.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AlleTo.DebugConsole;
using Core;
using Core.DataTypes.Id;
using Modules.GameLoop;
using Modules.Inputs;
using Modules.UI;
using Networking;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using WebResponse = Networking.WebResponse;
using Xunit;

namespace Game.Tests
{
	public class DevicesSeatConsoleTests
	{
		/// <summary>
		/// Rounds to two decimals so float error from frame-time integration does not break the
		/// tuple comparisons.
		/// </summary>
		private static (double pitch, double roll, double throttle) Of(Inputs inputs) =>
			(Math.Round(inputs.Pitch, 2), Math.Round(inputs.Roll, 2), Math.Round(inputs.Throttle, 2));

		[Fact]
		public void EachDeviceGivesWhatItsControllerComputesAndTheSessionsInputSettingsClampIt()
		{
			var game = new GameBoot().ReachTitle();
			game.Click("StartButton");
			Assert.True(game.RunUntilRevealed(EScreen.HowToPlayScreen));
			game.Key(KeyCode.Return);
			IGameLoopModule loop = GameEngine.Module<IGameLoopModule>();
			// Waits up to 20 s for the active run's status to carry input settings, which
			// ReadInputs applies on top of the raw device values in input.Current.
			Assert.True(Host.RunUntil(() => (loop.ActiveInstance?.GameStatus as GameStatus)?.Input != null, 20), "the session sets no input settings");
			var status = (GameStatus)loop.ActiveInstance.GameStatus;
			IInputModule input = GameEngine.Module<IInputModule>();
			Assert.Equal("TakeOffInput", status.Input.name);

			// Keyboard: F1 steps the throttle on release; W and D ramp pitch and roll at one a second.
			input.ChangeInput(new InputId("keyboard"));
			game.Key(KeyCode.F1);
			Input.SetKey(KeyCode.W, true);
			Host.Run(0.25f);
			Input.SetKey(KeyCode.D, true);
			Host.Run(0.25f);
			// W is held over two quarter-second runs, so pitch ramps to 0.5, and D over one, so
			// roll is 0.25. The F1 press gives one throttle step of 0.1, and the take-off settings
			// then zero the roll.
			Assert.Equal((0.5, 0.25, 0.1), Of(input.Current));
			Assert.Equal((0.5, 0, 0.1), Of(status.ReadInputs()));

			// Mouse: the motion of the frame.
			input.ChangeInput(new InputId("mouse"));
			Input.SetAxis("Mouse Y", 0.4f);
			Input.SetAxis("Mouse X", -0.3f);
			Host.Step();
			Assert.Equal((0.4, -0.3, 0), Of(input.Current));
			Assert.Equal((0.4, 0, 0), Of(status.ReadInputs()));

			// Gamepad: the axes, the throttle inverted (an axis at -1 gives 2, clamped to 1).
			input.ChangeInput(new InputId("gamepad0"));
			Input.SetAxis("Vertical", -0.5f);
			Input.SetAxis("Horizontal", 0.8f);
			Input.SetAxis("Analog3_Joy1", -1);
			Host.Step();
			// The throttle axis at -1 gives 2 raw, which the session clamps to 1 while still
			// zeroing the roll.
			Assert.Equal((-0.5, 0.8, 2), Of(input.Current));
			Assert.Equal((-0.5, 0, 1), Of(status.ReadInputs()));

			// Accelerometer: z from -1..-0.3 onto 1..-1 as pitch, x as roll, no throttle.
			input.ChangeInput(new InputId("accelerometer"));
			Input.SetAcceleration(new Vector3(0.3f, 0, -0.475f));
			Host.Step();
			// z = -0.475 lies three quarters of the way from -1 to -0.3, since (-0.475 + 1) / 0.7
			// = 0.75, so pitch is 1 - 2 × 0.75 = -0.5; x = 0.3 passes through as roll.
			Assert.Equal((-0.5, 0.3, 0), Of(input.Current));
			Assert.Equal((-0.5, 0, 0), Of(status.ReadInputs()));
		}

		/// <summary>The game's server, as a test's own listener on this machine: one reply to the first request.</summary>
		private sealed class Server : IDisposable
		{
			private readonly HttpListener listener = new HttpListener();
			/// <summary>
			/// A port that was free when the field was set; nothing listens on it until the
			/// constructor starts the listener.
			/// </summary>
			public readonly string Url = "http://127.0.0.1:" + FreePort();
			public string Received;

			public Server(int code, string reply)
			{
				listener.Prefixes.Add(Url + "/");
				listener.Start();
				// Answers only the first request, and Received stays null until that request is
				// read.
				Task.Run(async () =>
				{
					HttpListenerContext context = await listener.GetContextAsync();
					HttpListenerRequest request = context.Request;
					// Packs method, raw URL, the X-Seat header, content type and body into one
					// string, so a single equality checks them all.
					Received = $"{request.HttpMethod} {request.RawUrl} seat {request.Headers["X-Seat"]} {request.ContentType} {new StreamReader(request.InputStream).ReadToEnd()}";
					context.Response.StatusCode = code;
					context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(reply));
					context.Response.Close();
				});
			}

			public static int FreePort()
			{
				// Port 0 makes the OS pick an unused loopback port, which is read back and then
				// released.
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				return port;
			}

			public void Dispose() => listener.Close();
		}

		/// <summary>Launches with OBROVIO_SERVER set, and sends a score through the network module once it is up.</summary>
		private static WebResponse SendScore(string servers)
		{
			// Cleared in finally so later boots in the same process do not inherit it; the boot
			// must reach the menu music while it is set.
			Environment.SetEnvironmentVariable("OBROVIO_SERVER", servers);
			try
			{
				Assert.True(new GameBoot().RunUntilLogged("[sound] play music_menu"));
			}
			finally
			{
				Environment.SetEnvironmentVariable("OBROVIO_SERVER", null);
			}
			// Only 200 and 409 are accepted codes for this endpoint, which is why a listener for
			// 500 is refused below; the {0} in the URL is filled with the seat "1".
			var endPoint = new EndPoint<object> { method = HttpMethod.Post, url = "/seats/{0}/scores", httpCodes = new long[] { 200, 409 } };
			var network = (NetworkModule)GameEngine.Module<INetworkModule>();
			return network.SendRequest(endPoint.CreateRequest(new { score = 1200 }, new Dictionary<string, string> { ["X-Seat"] = "1" }, "1"));
		}

		private static void AwaitReply(WebResponse response)
		{
			var clock = Stopwatch.StartNew();
			// Steps frames so the network module can advance the request, for at most ten real
			// seconds; the final MoveNext tells a timeout from a finished response.
			while (response.MoveNext() && clock.Elapsed.TotalSeconds < 10)
			{
				Host.Step();
				Thread.Sleep(1);
			}
			Assert.False(response.MoveNext(), "no reply within ten seconds");
		}

		[Fact]
		public void TheSeatFileGivesSeatAndServerAndAnEnvironmentVariableGoesOverIt()
		{
			Environment.SetEnvironmentVariable("OBROVIO_SEAT", "4");
			try
			{
				var buildInfo = new BuildInfo();
				// The environment's seat 4 wins over the seat file, while the server list still
				// comes from that file.
				Assert.Equal(4, buildInfo.Seat);
				Assert.Equal(new[] { "http://127.0.0.1:8080" }, buildInfo.ServerUrls);
			}
			finally
			{
				Environment.SetEnvironmentVariable("OBROVIO_SEAT", null);
			}
		}

		[Fact]
		public void ARequestReachesTheServerWithItsBodyAndTheReplyGoesToTheListenerOfItsCode()
		{
			using var server = new Server(200, "{\"rank\":3}");
			WebResponse response = SendScore(server.Url);
			string ok = null;
			bool conflict = false;
			response.On(200, r => ok = r.Json).On(409, r => conflict = true);
			// A code outside the endpoint's accepted codes throws when the listener is registered,
			// not when a reply arrives.
			Assert.Throws<Exception>(() => response.On(500, r => { }));

			AwaitReply(response);

			// The anonymous object arrives as JSON with a UTF-8 content type, and the seat header
			// is passed through.
			Assert.Equal("POST /seats/1/scores seat 1 application/json;charset=UTF-8 {\"score\":1200}", server.Received);
			Assert.Equal("{\"rank\":3}", ok);
			Assert.False(conflict);
		}

		[Fact]
		public void ABaseUrlThatGivesNoResponseFallsThroughToTheNext()
		{
			using var server = new Server(409, "");
			// A free port with nothing listening, listed first, so the request fails there and is
			// retried on the next base URL after the semicolon.
			string silent = "http://127.0.0.1:" + Server.FreePort();
			WebResponse response = SendScore(silent + ";" + server.Url);
			bool conflict = false;
			response.On(409, r => conflict = true);

			AwaitReply(response);

			Assert.StartsWith("POST /seats/1/scores", server.Received);
			Assert.True(conflict);
		}

		[Fact]
		public void CtrlShiftDOpensTheConsoleOverEveryLogSinceLaunchWithItsStackTrace()
		{
			var game = new GameBoot().ReachTitle();
			Input.SetKey(KeyCode.LeftControl, true);
			Input.SetKey(KeyCode.LeftShift, true);
			game.Key(KeyCode.D);

			Assert.True(DebugConsole.IsActivated());
			List<string> drawn = GUI.Drawn.ToList();
			// The console lists the first message logged since launch, and the next drawn line is
			// its stack trace, which reaches back to the launcher's Start.
			int first = drawn.IndexOf(game.Log[0]);
			Assert.True(first >= 0, $"the window does not list the first message, {game.Log[0]}");
			Assert.Contains("Core.AppLauncher.Start()", drawn[first + 1]);

			game.Key(KeyCode.D);
			// A press within a second of the last toggle is ignored.
			Assert.True(DebugConsole.IsActivated(), "a second press within a second toggled it");
			Host.Run(1);
			game.Key(KeyCode.D);
			Assert.False(DebugConsole.IsActivated());
			// Once closed, the console draws nothing.
			Assert.Empty(GUI.Drawn);
		}

		/// <summary>A press of the console's button of that text, as the runner's click gives it.</summary>
		private static void Press(string text)
		{
			GUI.Press(text);
			Host.Step();
			// PressTaken is false when no button with that text was drawn in the stepped frame.
			Assert.True(GUI.PressTaken, $"the console draws no button {text}");
		}

		/// <summary>
		/// Sets the text of the console's input field at that index and steps a frame so the
		/// console applies it.
		/// </summary>
		private static void Type(int field, string text)
		{
			GUI.Type(field, text);
			Host.Step();
		}

		[Fact]
		public void TheConsolesPressesAndTypingFilterLogsMoveTheSelectedObjectDeletePrefsAndLoadScenes()
		{
			var game = new GameBoot().ReachTitle();
			game.OpenSettings();
			// Turns the music off so PlayerPrefs holds a value that the Delete PlayerPrefs press
			// must clear.
			game.Click("MusicToggle");
			Input.SetKey(KeyCode.LeftControl, true);
			Input.SetKey(KeyCode.LeftShift, true);
			game.Key(KeyCode.D);
			Input.SetKey(KeyCode.LeftControl, false);
			Input.SetKey(KeyCode.LeftShift, false);

			// Logs: the Warnings filter leaves the warnings only; All brings the rest back.
			UnityEngine.Debug.LogWarning("a warning");
			Press("Warnings");
			Assert.Contains("a warning", GUI.Drawn);
			Assert.DoesNotContain(game.Log[0], GUI.Drawn);
			Press("All");
			Assert.Contains(game.Log[0], GUI.Drawn);
			Press("Pause");
			// Pause sets the time scale to 0 and Unpause sets it back to 1.
			Assert.Equal(0, Time.timeScale);
			Press("Unpause");
			Assert.Equal(1, Time.timeScale);

			// GameObjects: a root, then its child; the typed position moves the child, in world space.
			GameObject launcher = GameObject.Find("AppLauncher(Clone)");
			Transform child = launcher.transform.GetChild(0);
			Press("GameObjects");
			// Object buttons are labelled name:childCount; pressing the launcher lists its
			// children, and pressing the child selects it.
			Press("AppLauncher(Clone):1");
			Press(child.name + ":" + child.childCount);
			// Field 2 holds the selected object's y position; 12.5 moves it in world space, as the
			// Position line's Local? False shows.
			Type(2, "12.5");
			Assert.Equal(new Vector3(0, 12.5f, 0), child.position);
			Assert.Contains("Position:  <0.00>  <12.5>  <0.00>  [Local? False]", GUI.Drawn);
			Press("UICamera(Clone):0");

			// Miscs: an unknown scene name loads nothing; a map scene's name loads it alone.
			Press("Miscs");
			Type(1, "nowhere");
			Press("Load");
			Host.Run(0.5f);
			// A name with no scene logs an error and leaves the title scene loaded.
			Assert.True(game.Logged("Scene 'nowhere' couldn't be loaded"));
			Assert.True(SceneManager.GetSceneByName("titlescreen").isLoaded);
			Type(1, "map_flight");
			Press("Load");
			Host.Run(0.5f);
			Assert.Equal("map_flight", SceneManager.GetActiveScene().name);
			// The map scene replaces the title scene rather than loading beside it.
			Assert.NotEmpty(Object.FindObjectsOfType<Modules.Map.FlyMapInstance>());
			Assert.False(SceneManager.GetSceneByName("titlescreen").isLoaded);
			Press("GameObjects");
			// The selected object was in the unloaded scene, so no position line is drawn.
			Assert.DoesNotContain(GUI.Drawn, line => line.StartsWith("Position:"));
			Press("Miscs");

			// Delete PlayerPrefs: the next launch plays the music at its default volume again.
			Press("Delete PlayerPrefs");
			// A new boot on the same data path reads the cleared prefs, so the music is back at
			// its default 0.80 volume instead of off.
			Assert.True(new GameBoot(game.DataPath).ReachTitle().Logged("[sound] play music_menu volume 0.80"));
		}
	}
}
