// The start: plays the host's (Unity player's) part and nothing more. It loads the launcher's
// objects, steps frames and reads one command a line from standard input:
// wait SECONDS | click NAME | type FIELD TEXT | key KEY | hold KEY | release KEY | tilt X Y Z | pause | resume | show | quit
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

public static class Program
{
	// Between pause and resume the app is in the background: no frames are stepped.
	private static bool paused;

	private static void Step()
	{
		if (!paused) Host.Step();
	}

	public static int Main(string[] args)
	{
		string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
		Host.Reset(Path.Combine(home, ".flightgame"));
		// Loads the game's assembly, whose types the launcher's prefab names, as the player does.
		System.Reflection.Assembly.Load(typeof(Core.AppLauncher).Assembly.GetName());
		Object.Instantiate(Resources.Load<GameObject>("AppLauncher"));

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Console.WriteLine($"> {line.Trim()}");
			string rest = string.Join(" ", words.Skip(1));
			switch (words[0])
			{
				case "wait": if (!paused) Host.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
				case "click": Click(rest); break;
				case "type":
					GUI.Type(int.Parse(words[1]), string.Join(" ", words.Skip(2)));
					Step();
					break;
				case "pause": Host.SendApplicationPause(paused = true); break;
				case "resume": Host.SendApplicationPause(paused = false); break;
				case "key": Input.SetKey(ParseKey(rest), true); Step(); Input.SetKey(ParseKey(rest), false); Step(); break;
				case "hold": Input.SetKey(ParseKey(rest), true); Step(); break;
				case "release": Input.SetKey(ParseKey(rest), false); Step(); break;
				case "tilt":
					float[] v = words.Skip(1).Select(w => float.Parse(w, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
					Input.SetAcceleration(new Vector3(v[0], v[1], v[2]));
					break;
				case "show": Show(); break;
				case "quit": return 0;
				default: Console.WriteLine($"unknown command: {words[0]}"); break;
			}
		}
		return 0;
	}

	private static KeyCode ParseKey(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);

	/// <summary>A pointer click on the active object of that name or, with none, a press of the IMGUI button of that
	/// text in the next frame's OnGUI.</summary>
	private static void Click(string name)
	{
		GameObject target = GameObject.Find(name);
		bool clicked = target != null && PointerInput.Click(target);
		if (target == null) GUI.Press(name);
		Step();
		if (target == null ? !GUI.PressTaken : !clicked)
		{
			Console.WriteLine($"nothing to click named {name}");
		}
	}

	/// <summary>Prints each enabled canvas with the texts it shows, the one on top last, then the texts
	/// that the last frame's IMGUI calls drew.</summary>
	private static void Show()
	{
		foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>().Where(c => c.enabled).OrderBy(c => c.sortingOrder))
		{
			Console.WriteLine($"[screen] {canvas.name} (order {canvas.sortingOrder})");
			foreach (Component text in canvas.GetComponentsInChildren<Component>()
				.Where(c => c is UnityEngine.UI.Text || c is TMPro.TMP_Text))
			{
				string shown = text is UnityEngine.UI.Text t ? t.text : ((TMPro.TMP_Text)text).text;
				if (!string.IsNullOrEmpty(shown)) Console.WriteLine($"  {text.name}: {shown}");
			}
		}
		if (GUI.Drawn.Count > 0) Console.WriteLine("[imgui]");
		foreach (string drawn in GUI.Drawn) Console.WriteLine("  " + drawn.TrimEnd().Replace("\n", "\n  "));
	}
}
