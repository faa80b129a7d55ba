/*
 * Captures each message Unity raises through Application.logMessageReceived into two parallel
 * lists and shows them in a full-screen IMGUI window. The window also offers scene-object editing,
 * device details and scene loading, and is toggled by Ctrl or Cmd with Shift and D, or by a
 * four-finger touch. Awake hooks HandleLog and keeps the first instance alive across scene loads.
 * OnGUI draws the window through MainWindow, which rebuilds its styles on every call and picks one
 * tab's drawing method by the toolbar index. Update handles touch scrolling, the toggle gesture
 * with its one-second cooldown, and the FPS sample shown by the stats overlay. The GameObjects tab
 * writes its text fields back into the selected Transform on every GUI pass, so SetText must
 * refill those fields whenever the selection or the local/world mode changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace AlleTo.DebugConsole
{
	public class DebugConsole : MonoBehaviour
	{
		/// <summary>
		/// The values are the toolbar indexes that MainWindow compares with selected: 0 is "Logs",
		/// 1 is "GameObjects" and 2 is "Miscs".
		/// </summary>
		public enum DebugMode
		{
			LOG = 0,
			SCENE_OBJECTS = 1,
			MISCS = 2,
			PLAYER_PREFS = 3
		}

		/// <summary>
		/// Static, so a console created by a later scene sees it in Awake and destroys itself;
		/// together with DontDestroyOnLoad this keeps a single console alive.
		/// </summary>
		private static bool started;
		private static DebugConsole instance;
		/// <summary>
		/// A static switch read only by NormalMode; the text view always includes stack traces.
		/// </summary>
		public static bool HideStackTrace { get; set; }

		private string posX = "";
		private string posY = "";
		private string posZ = "";
		private string rotX = "";
		private string rotY = "";
		private string rotZ = "";
		private bool localPos = false;
		private bool localRot = false;
		private string localScaleX = "";
		private string localScaleY = "";
		private string localScaleZ = "";

		/// <summary>
		/// Holds the time scale saved when pausing, so that unpausing can restore it.
		/// </summary>
		private float oldTimeScale = 1;
		private bool pause = false;

		/// <summary>
		/// Index of the active toolbar tab, compared with the DebugMode values.
		/// </summary>
		private int selected = 0;
		private string[] toolBar = new string[] { "Logs", "GameObjects", "Miscs" };

		private GameObject[] gos;
		/// <summary>
		/// Selection path for the GameObjects tab: element 0 is a root object, each later element
		/// is a child of the one before it, and the last element is the object being edited.
		/// </summary>
		private List<GameObject> parents = new List<GameObject>();

		/// <summary>
		/// When true, the Logs tab shows one text area instead of styled labels.
		/// </summary>
		private bool copyMode = false;
		private string displayedString;

		/// <summary>
		/// Used only while showAll is false; any entry whose LogType differs exactly is hidden in
		/// both views and left out of mail.
		/// </summary>
		private LogType logFilter;
		private bool showAll = true;
		/// <summary>
		/// Parallel to outputs: index i holds the trace for the message at outputs[i], so both
		/// lists are added to and cleared together.
		/// </summary>
		private List<string> stackTraces = new List<string>();

		private string email = "";
		/// <summary>
		/// Cooldown flag for the Send email button; after each send, ResetCanSendMail restores it
		/// through Invoke once mailDelay seconds have passed.
		/// </summary>
		private bool canSendMail = true;
		private float mailDelay = 2; //seconds

		private string sceneToLoad = "";
		/// <summary>
		/// Starting at -1 keeps the numeric scene Load button hidden until a non-negative number is
		/// entered.
		/// </summary>
		private int sceneToLoadInt = -1;

		/// <summary>
		/// Static visibility flag exposed through IsActivated; it is flipped by Activate and by the
		/// window's X button.
		/// </summary>
		private static bool activated;

		private bool showStats;
		/// <summary>
		/// FPS sampling: frameCount counts frames since fpsSampleStart, and lastFPS holds the
		/// result of the last finished one-second sample.
		/// </summary>
		private float fpsSampleStart;
		private int frameCount;
		private int lastFPS;

		private List<KeyValuePair<string, LogType>> outputs = new List<KeyValuePair<string, LogType>>();

		public static DebugConsole Instance
		{
			get
			{
				// Found lazily with FindObjectOfType and then cached; the getter returns null
				// while no console exists.
				if (instance == null)
				{
					instance = FindObjectOfType(typeof(DebugConsole)) as DebugConsole;
				}

				return instance;
			}
		}

		private Vector2 scrollPos = Vector2.zero;
		private float scrollSpeed = 1000;

		private void Awake()
		{
			if (started)
			{
				// A console has already started, so this duplicate removes its whole GameObject
				// and returns before subscribing, which avoids a second HandleLog subscription.
				DestroyInstance();
				return;
			}

			Application.logMessageReceived += HandleLog;

			started = true;

			oldTimeScale = Time.timeScale;

			DontDestroyOnLoad(this.gameObject);
		}

		private void DestroyInstance()
		{
			Debug.LogWarning("Destroying DebugConsole");
			Destroy(this.gameObject);
		}

		private Vector3 oldMousePos = Vector3.zero;
		/// <summary>
		/// Sized from the screen when the component is constructed; ResetWindowRect recomputes it
		/// on each activation.
		/// </summary>
		private Rect windowRect = new Rect(0, 0, Screen.width, Screen.height);
		private bool moveWindow = false;
		private Rect defaultWindowRect;

		/// <summary>
		/// Fixed-size label rectangles for the stats overlay, stacked 45 pixels apart.
		/// </summary>
		private Rect fpsRect = new Rect(0, 0, 200, 40);
		private Rect timeRect = new Rect(0, 45, 200, 40);
		private Rect timeSSRect = new Rect(0, 90, 200, 40);
		private Rect resolutionRect = new Rect(0, 135, 250, 40);

		private GUIStyle warningStyle;
		private GUIStyle normalStyle;
		private GUIStyle errorStyle;
		private GUIStyle stackStyle;
		private GUIStyle disableStyle;
		private GUIStyle buttonStyle;
		private GUIStyle greyStyle;
		private GUIStyle selectionStyle;
		private GUIStyle textBoxStyle;

		/// <summary>
		/// Returns the longer screen side, so fonts and scrollbars scale the same way in portrait
		/// and landscape.
		/// </summary>
		private float ScreenSizeRef {
			get {
				return Screen.width >= Screen.height ? Screen.width : Screen.height;
			}
		}

		/// <summary>
		/// Skin scrollbar sizes saved by BeginScrollView and restored by EndScrollView.
		/// </summary>
		private float verticalScrollbarfixedWidth;
		private float verticalScrollbarThumbfixedWidth;
		private float verticalScrollbarThumbfixedHeight;

		private void Start()
		{
			ClearLog();
			fpsSampleStart = Time.timeSinceLevelLoad;
		}

		/// <summary>
		/// Cleared for one second after each toggle, so a held key combination or touch does not
		/// flip the console every frame.
		/// </summary>
		private bool canActivate = true;
		private List<KeyValuePair<string, object>> prefs = new List<KeyValuePair<string, object>>();

		private void Update()
		{
			// Drag scrolling: each moving touch inside the window shifts the scroll by a fixed
			// speed in the drag's direction, whatever the drag distance. At 60 fps that is about
			// 16.7 pixels per frame. Touches are ignored for scrolling while the window is being
			// moved.
			for(int i = 0; i < Input.touches.Length; i++)
			{
				if(!moveWindow && Input.touches[i].phase == TouchPhase.Moved)
				{
					if(windowRect.Contains(Input.touches[i].position))
					{
						scrollPos += Vector2.up * scrollSpeed * Time.deltaTime * (Input.touches[i].deltaPosition.y >= 0 ? 1 : -1);
					}
				}
			}

			if (canActivate)
			{
				//Press D + Ctrl (or Cmd) + Shift to show
				if (Input.GetKey(KeyCode.D) && (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftCommand)) && Input.GetKey(KeyCode.LeftShift) || (Input.touches.Length >= 4))
				{
					// The condition reads as (D and Ctrl or Cmd and Shift) or four or more
					// touches, because && binds tighter than ||.
					canActivate = false;
					Invoke("ResetCanActivate", 1);
					Activate();
				}
			}

			// Frames are counted while at most a second has passed, and the frame that crosses the
			// second counts itself too. If 59 frames fell inside the second, lastFPS becomes 60
			// and a new sample starts.
			if (Time.timeSinceLevelLoad - fpsSampleStart <= 1)
			{
				frameCount++;
			}
			else
			{
				lastFPS = frameCount + 1;
				fpsSampleStart = Time.timeSinceLevelLoad;
				frameCount = 0;
			}
		}

		private float guiStyleScaleFactor = 0.03f;

		private void OnDestroy()
		{
			// Unsubscribes so the destroyed component no longer receives log callbacks.
			Application.logMessageReceived -= HandleLog;
		}

		private void ResetCanActivate()
		{
			canActivate = true;
		}

		/// <summary>
		/// Appends each message and its trace at matching indexes. When Unity supplies no trace, it
		/// builds a managed stack trace and keeps only the lines after the first one containing
		/// "Debug.Log", dropping the console and logging frames. If no such line exists, or nothing
		/// follows it, the whole trace is kept. For frames A, Debug.Log, B, C the stored trace is B
		/// and C.
		/// </summary>
		private void HandleLog(string logString, string stackTrace, LogType type)
		{
			outputs.Add(new KeyValuePair<string, LogType>(logString, type));

			if (string.IsNullOrEmpty(stackTrace))
			{
				string trace = new StackTrace().ToString();
				string[] lines = trace.Split(new char[] { '\n' });

				string callerTrace = "";
				bool read = false;
				for (int i = 0; i < lines.Length; i++)
				{
					if (!read)
					{
						if (lines[i].Contains("Debug.Log"))
						{
							read = true;
						}
						continue;
					}
					callerTrace += lines[i] + "\n";
				}
				stackTraces.Add(string.IsNullOrEmpty(callerTrace) ? trace : callerTrace);
				return;
			}
			stackTraces.Add(stackTrace);
		}

		private void OnGUI()
		{
			if (activated)
			{
				// In portrait the whole GUI is rotated 90 degrees about the screen centre, so the
				// window is laid out in landscape; ResetWindowRect and the move step in MainWindow
				// assume this rotation.
				if (Screen.width < Screen.height)
				{
					Vector2 pivot = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
					GUIUtility.RotateAroundPivot(90, pivot);
				}

				// An empty GUIStyle draws nothing, so this is an invisible control over the
				// window's area, drawn before the window.
				GUI.Button(windowRect, "", new GUIStyle());
				// The same id is used for drawing, focus and ordering, which keeps this console
				// window focused and in front.
				windowRect = GUI.Window(-1111, windowRect, MainWindow, "");
				GUI.FocusWindow(-1111);
				GUI.BringWindowToFront(-1111);
			}

			if(showStats)
			{
				GUI.Label(fpsRect, "FPS: " + lastFPS + " / " + Application.targetFrameRate, normalStyle);
				GUI.Label(timeRect, "TSLL: " + Time.timeSinceLevelLoad.ToString("0.00"), normalStyle);
				GUI.Label(timeSSRect, "TSS: " + Time.realtimeSinceStartup.ToString("0.00"), normalStyle);
				GUI.Label(resolutionRect, "Res: " + Screen.currentResolution.width + " / " + Screen.currentResolution.height + " --- Size: " + Screen.width + " / " + Screen.height, normalStyle);
			}
		}

		public void Activate()
		{
			// When the console is hidden, turning off useGUILayout skips the layout pass for this
			// component's OnGUI.
			activated = !activated;
			useGUILayout = activated;
			ResetWindowRect();
		}

		public void ResetWindowRect()
		{
			// For a 1080x1920 portrait screen the rect becomes x -420, y 420, 1920 wide and 1080
			// tall. That rect is centred on (540, 960), so after OnGUI's 90-degree rotation it
			// covers the screen.
			if (Screen.width < Screen.height)
			{
				windowRect.x = (Screen.width - Screen.height) * 0.5f;
				windowRect.y = (Screen.height - Screen.width) * 0.5f;
				windowRect.width = Screen.height;
				windowRect.height = Screen.width;
			}
			else
			{
				windowRect = new Rect(0, 0, Screen.width, Screen.height);
			}
		}

		public static bool IsActivated()
		{
			return activated;
		}

		private void MainWindow(int windowID)
		{
			// Styles are rebuilt on every call and sized to 3% of the longer side; on a 1920x1080
			// screen the font size is (int)57.6 = 57.
			GUI.enabled = activated;

			warningStyle = new GUIStyle();
			normalStyle = new GUIStyle();
			errorStyle = new GUIStyle();
			stackStyle = new GUIStyle();
			disableStyle = new GUIStyle();
			disableStyle.fontStyle = FontStyle.Normal;
			disableStyle.fontSize = (int)(ScreenSizeRef * guiStyleScaleFactor);
			disableStyle.normal.textColor = disableStyle.hover.textColor = Color.grey;
			stackStyle.fontStyle = FontStyle.Normal;
			stackStyle.fontSize = (int)(ScreenSizeRef * guiStyleScaleFactor);
			stackStyle.normal.textColor = stackStyle.hover.textColor = Color.white;
			warningStyle.fontStyle = FontStyle.Bold;
			warningStyle.fontSize = (int)(ScreenSizeRef * guiStyleScaleFactor);
			warningStyle.normal.textColor = warningStyle.hover.textColor = new Color(1f, 100f / 255f, 0f);
			normalStyle.fontStyle = FontStyle.Bold;
			normalStyle.fontSize = (int)(ScreenSizeRef * guiStyleScaleFactor);
			normalStyle.normal.textColor = normalStyle.hover.textColor = Color.white;
			errorStyle.fontStyle = FontStyle.Bold;
			errorStyle.fontSize = (int)(ScreenSizeRef * guiStyleScaleFactor);
			errorStyle.normal.textColor = errorStyle.hover.textColor = Color.red;
			buttonStyle = new GUIStyle("button");
			buttonStyle.fontSize = (int)(ScreenSizeRef * guiStyleScaleFactor);
			textBoxStyle = new GUIStyle("textfield");
			textBoxStyle.fontSize = (int)(ScreenSizeRef * guiStyleScaleFactor);

			GUILayout.BeginHorizontal();

			// Switching tabs resets scrolling, so the new tab opens at its top.
			int prev = selected;
			selected = GUILayout.Toolbar(selected, toolBar, buttonStyle);
			if(prev != selected)
			{
				scrollPos = Vector2.zero;
			}

			if (GUILayout.Button(moveWindow ? "Moving" : "Move", buttonStyle))
			{
				moveWindow = !moveWindow;
			}

			if (GUILayout.Button("X", buttonStyle))
			{
				activated = !activated;
			}

			GUILayout.EndHorizontal();

			// Moves the window by the mouse delta since the previous call, because oldMousePos is
			// stored at the end of this method. Input.mousePosition grows upward while GUI y grows
			// downward, hence the subtracted y. In portrait the axes are swapped and signed to
			// follow the 90-degree rotation, so dragging right still moves the window right on
			// screen.
			if (moveWindow)
			{
				if (Screen.width < Screen.height)
				{
					windowRect.y += oldMousePos.x - Input.mousePosition.x;
					windowRect.x -= Input.mousePosition.y - oldMousePos.y;
				}
				else
				{
					windowRect.x += Input.mousePosition.x - oldMousePos.x;
					windowRect.y -= Input.mousePosition.y - oldMousePos.y;
				}
			}

			if (selected == (int)DebugMode.LOG)
			{
				if (!copyMode)
				{
					NormalMode();
				}
				else
				{
					TextMode();
				}
			}
			else if (selected == (int)DebugMode.MISCS)
			{
				ShowMiscs();
			}
			else if(selected == (int)DebugMode.SCENE_OBJECTS)
			{
				ShowGameObjects();
			}
			else if(selected == (int)DebugMode.PLAYER_PREFS)
			{
				ShowPlayerPrefs();
			}

			// Stored last, so the next call's move step sees exactly one call's delta.
			oldMousePos = Input.mousePosition;
		}

		/// <summary>
		/// Draws each visible entry as a coloured label, followed by its trace unless
		/// HideStackTrace is set, then a row of filter and action buttons.
		/// </summary>
		private void NormalMode()
		{
			GUILayout.Space(20);

			ShowMailSettings();

			GUILayout.Space(5);

			BeginScrollView();

			for (int i = 0; i < outputs.Count; i++)
			{
				if (!showAll)
				{
					if (outputs[i].Value != logFilter)
					{
						continue;
					}
				}
				// Log uses the white style, Warning the orange one and Error the red one; every
				// other type, such as Exception or Assert, falls back to the warning style.
				GUILayout.Label(outputs[i].Key, outputs[i].Value == LogType.Log ? normalStyle : (outputs[i].Value == LogType.Warning ? warningStyle : (outputs[i].Value == LogType.Error ? errorStyle : warningStyle)));
				if (!HideStackTrace)
				{
					GUILayout.Label(stackTraces[i], stackStyle);
				}
			}

			EndScrollView();

			GUILayout.Space(40);
			GUILayout.BeginHorizontal();
			// Each filter button restyles the shared buttonStyle just before it is drawn, so its
			// text takes the colour of the entries it selects.
			buttonStyle.fontStyle = errorStyle.fontStyle;
			buttonStyle.normal.textColor = errorStyle.normal.textColor;
			buttonStyle.hover.textColor = errorStyle.hover.textColor;
			if (GUILayout.Button("Errors", buttonStyle))
			{
				logFilter = LogType.Error;
				showAll = false;
			}

			buttonStyle.fontStyle = warningStyle.fontStyle;
			buttonStyle.normal.textColor = warningStyle.normal.textColor;
			buttonStyle.hover.textColor = warningStyle.hover.textColor;
			if (GUILayout.Button("Warnings", buttonStyle))
			{
				logFilter = LogType.Warning;
				showAll = false;
			}

			buttonStyle.fontStyle = normalStyle.fontStyle;
			buttonStyle.normal.textColor = normalStyle.normal.textColor;
			buttonStyle.hover.textColor = normalStyle.hover.textColor;
			if (GUILayout.Button("Normals", buttonStyle))
			{
				logFilter = LogType.Log;
				showAll = false;
			}

			buttonStyle.fontStyle = FontStyle.Normal;
			if (GUILayout.Button("All", buttonStyle))
			{
				showAll = true;
			}

			if (GUILayout.Button("Clear", buttonStyle))
			{
				// Both parallel lists are cleared together so that their indexes stay matched.
				outputs.Clear();
				stackTraces.Clear();
			}

			if (GUILayout.Button("Edit", buttonStyle))
			{
				copyMode = !copyMode;
			}

			if (GUILayout.Button(pause ? "Unpause" : "Pause", buttonStyle))
			{
				// As in the text view: pausing saves the time scale and stops time, unpausing
				// restores it.
				if (!pause) oldTimeScale = Time.timeScale;
				Time.timeScale = pause ? oldTimeScale : 0;
				pause = !pause;
			}

			if(GUILayout.Button("Bottom", buttonStyle))
			{
				// A very large y scrolls to the end, since the scroll view limits the position to
				// its content.
				scrollPos = new Vector2(0, int.MaxValue);
			}

			GUILayout.EndHorizontal();

		}

		/// <summary>
		/// Joins the visible entries, each message with its full trace, into one string rebuilt on
		/// every call. The string is shown in a text area so it can be selected and copied; the
		/// returned text is ignored, so edits do not persist.
		/// </summary>
		private void TextMode()
		{
			GUILayout.Space(40);

			ShowMailSettings();

			BeginScrollView();

			displayedString = "";
			for (int i = 0; i < outputs.Count; i++)
			{
				if (!showAll)
				{
					if (outputs[i].Value != logFilter)
					{
						continue;
					}
				}
				displayedString += outputs[i].Key + "\n" + stackTraces[i] + "\n\n";
			}

			GUILayout.TextArea(displayedString.ToString(), textBoxStyle);

			EndScrollView();

			GUILayout.Space(40);
			GUILayout.BeginHorizontal();
			buttonStyle.fontStyle = errorStyle.fontStyle;
			buttonStyle.normal.textColor = errorStyle.normal.textColor;
			buttonStyle.hover.textColor = errorStyle.hover.textColor;
			if (GUILayout.Button("Errors", buttonStyle))
			{
				logFilter = LogType.Error;
				showAll = false;
			}

			buttonStyle.fontStyle = warningStyle.fontStyle;
			buttonStyle.normal.textColor = warningStyle.normal.textColor;
			buttonStyle.hover.textColor = warningStyle.hover.textColor;
			if (GUILayout.Button("Warnings", buttonStyle))
			{
				logFilter = LogType.Warning;
				showAll = false;
			}

			buttonStyle.fontStyle = normalStyle.fontStyle;
			buttonStyle.normal.textColor = normalStyle.normal.textColor;
			buttonStyle.hover.textColor = normalStyle.hover.textColor;
			if (GUILayout.Button("Normals", buttonStyle))
			{
				logFilter = LogType.Log;
				showAll = false;
			}

			buttonStyle.fontStyle = FontStyle.Normal;
			if (GUILayout.Button("All", buttonStyle))
			{
				showAll = true;
			}

			if (GUILayout.Button("Clear", buttonStyle))
			{
				outputs.Clear();
				stackTraces.Clear();
			}

			if (GUILayout.Button("View", buttonStyle))
			{
				copyMode = !copyMode;
			}

			if (GUILayout.Button(pause ? "Unpause" : "Pause", buttonStyle))
			{
				// Pausing saves the current time scale and sets it to 0; unpausing restores the
				// saved value.
				if (pause)
				{
					Time.timeScale = oldTimeScale;
					pause = false;
				}
				else {
					oldTimeScale = Time.timeScale;
					Time.timeScale = 0;
					pause = true;
				}
			}

			GUILayout.EndHorizontal();
		}

		private void ShowMiscs()
		{
			GUILayout.Space(40);

			buttonStyle.fontStyle = normalStyle.fontStyle;
			buttonStyle.normal.textColor = normalStyle.normal.textColor;
			buttonStyle.hover.textColor = normalStyle.hover.textColor;

			GUILayout.Label("DeviceModel: " + SystemInfo.deviceModel + "\nDeviceOS: " + SystemInfo.operatingSystem +
							"\nDeviceProcessor: " + SystemInfo.processorType +
							"\nDeviceProcessorCount: " + SystemInfo.processorCount +
							"\nDeviceSystemMemory: " + SystemInfo.systemMemorySize + " MB" +
							"\nGraphicsDeviceName: " + SystemInfo.graphicsDeviceName +
							"\nGraphicsDeviceType: " + SystemInfo.graphicsDeviceType +
							"\nGraphicsDeviceVersion: " + SystemInfo.graphicsDeviceVersion +
							"\nGraphicsMemory: " + SystemInfo.graphicsMemorySize + " MB" +
							"\nSystem Language: " + Application.systemLanguage, normalStyle);

			GUILayout.Space(20);

			// Delete PlayerPrefs removes every saved key, and Clear App Cache empties Unity's
			// asset bundle cache.
			if (GUILayout.Button("Delete PlayerPrefs", buttonStyle))
			{
				PlayerPrefs.DeleteAll();
			}

			GUILayout.Space(20);

			if (GUILayout.Button("Clear App Cache", buttonStyle))
			{
				Caching.ClearCache();
			}

			GUILayout.Space(20);

			if (GUILayout.Button(showStats ? "Hide Stats" : "Show Stats", buttonStyle))
			{
				showStats = !showStats;
			}

			GUILayout.Space(20);

			if (GUILayout.Button("Reload Current Scene", buttonStyle))
			{
				// Reloads the scene by the index of the one currently loaded.
				Application.LoadLevel(Application.loadedLevel);
			}

			GUILayout.Space(10);

			GUILayout.BeginHorizontal();

			GUILayout.Label("Load Scene By Name:", normalStyle);

			sceneToLoad = GUILayout.TextField(sceneToLoad, textBoxStyle);

			// The Load button is drawn only while the name field holds text.
			if(!string.IsNullOrEmpty(sceneToLoad) && GUILayout.Button("Load", buttonStyle))
			{
				Application.LoadLevel(sceneToLoad);
			}

			GUILayout.EndHorizontal();

			GUILayout.Space(10);

			GUILayout.BeginHorizontal();

			GUILayout.Label("Load Scene By Number:", normalStyle);

			try
			{
				// The field shows the last parsed number. Text that int.Parse rejects, including
				// an empty field, throws and is caught below, which leaves sceneToLoadInt
				// unchanged. The field then reverts on the next call, and the Load button is
				// skipped for this one.
				sceneToLoadInt = int.Parse(GUILayout.TextField(sceneToLoadInt.ToString(), textBoxStyle));
				if(sceneToLoadInt >= 0 && GUILayout.Button("Load", buttonStyle))
				{
					Application.LoadLevel(sceneToLoadInt);
				}
			}
			catch(Exception)
			{

			}

			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Collects the Logs tab's visible entries using the same filter as the views. If both log
		/// text and an address exist, it opens a mailto link whose body is the device details, a
		/// separator, the log text and a closing separator.
		/// </summary>
		private void SendMail()
		{
			string logText = "";

			if (selected == (int)DebugMode.LOG)
			{
				for (int i = 0; i < outputs.Count; i++)
				{
					if (!showAll)
					{
						if (outputs[i].Value != logFilter)
						{
							continue;
						}
					}
					logText += outputs[i].Key + "\n";
					logText += stackTraces[i] + "\n\n";
				}
			}

			// Nothing opens when the filter leaves no entries or the address field is empty.
			if (!string.IsNullOrEmpty(logText) && !string.IsNullOrEmpty(email))
			{
				string deviceInfo = "DeviceModel: " + SystemInfo.deviceModel + "\nDeviceOS: " + SystemInfo.operatingSystem +
							"\nDeviceProcessor: " + SystemInfo.processorType +
							"\nDeviceProcessorCount: " + SystemInfo.processorCount +
							"\nDeviceSystemMemory: " + SystemInfo.systemMemorySize + " MB" +
							"\nGraphicsDeviceName: " + SystemInfo.graphicsDeviceName +
							"\nGraphicsDeviceType: " + SystemInfo.graphicsDeviceType +
							"\nGraphicsDeviceVersion: " + SystemInfo.graphicsDeviceVersion +
							"\nGraphicsMemory: " + SystemInfo.graphicsMemorySize + " MB" +
							"\nSystem Language: " + Application.systemLanguage + "\n";

				string subject = EscapeURL("AppDebug - " + Application.productName);
				string appinfo = "";
				string body = EscapeURL(deviceInfo + "\n----------------------------\n" + (string.IsNullOrEmpty(appinfo) ? logText : EscapeURL(appinfo)) + "\n----------------------------\n");
				Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
			}
		}

		private void BeginScrollView()
		{
			verticalScrollbarfixedWidth = GUI.skin.verticalScrollbar.fixedWidth;
			verticalScrollbarThumbfixedWidth = GUI.skin.verticalScrollbarThumb.fixedWidth;
			verticalScrollbarThumbfixedHeight = GUI.skin.verticalScrollbarThumb.fixedHeight;

			// The skin is shared by all GUI drawn afterwards, so the widened scrollbar (5% of the
			// longer side, 96 pixels at 1920) must be restored by EndScrollView after every
			// BeginScrollView.
			GUI.skin.verticalScrollbar.fixedWidth = ScreenSizeRef * 0.05f;
			GUI.skin.verticalScrollbarThumb.fixedWidth = ScreenSizeRef * 0.05f;
			GUI.skin.verticalScrollbarThumb.fixedHeight = ScreenSizeRef * 0.05f;

			scrollPos = GUILayout.BeginScrollView(scrollPos);
		}

		private void EndScrollView()
		{
			GUILayout.EndScrollView();

			GUI.skin.verticalScrollbar.fixedWidth = verticalScrollbarfixedWidth;
			GUI.skin.verticalScrollbarThumb.fixedWidth = verticalScrollbarThumbfixedWidth;
			GUI.skin.verticalScrollbarThumb.fixedHeight = verticalScrollbarThumbfixedHeight;
		}

		private string EscapeURL(string url)
		{
			return WWW.EscapeURL(url).Replace("+", "%20");
		}

		private void ResetCanSendMail()
		{
			canSendMail = true;
		}

		private void ShowMailSettings()
		{
			GUILayout.BeginHorizontal();

			GUILayout.Label("Email: ", normalStyle);
			email = GUILayout.TextField(email, textBoxStyle);

			buttonStyle.fontStyle = normalStyle.fontStyle;
			buttonStyle.normal.textColor = normalStyle.normal.textColor;
			buttonStyle.hover.textColor = normalStyle.hover.textColor;
			// While canSendMail is false, clicks are ignored; Invoke re-enables the button after
			// mailDelay seconds.
			if (GUILayout.Button("Send email", buttonStyle) && canSendMail)
			{
				canSendMail = false;
				Invoke("ResetCanSendMail", mailDelay);
				SendMail();
			}


			GUILayout.EndHorizontal();
		}

		private void ShowGameObjects()
		{
			// Rescanned on every call. FindObjectsOfType returns only active objects, so inactive
			// roots do not appear, as the label below warns.
			gos = (GameObject[])FindObjectsOfType(typeof(GameObject));

			GUILayout.Space(40);

			GUILayout.Label("Won't find disabled objects at root of scenes", warningStyle);

			BeginScrollView();

			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();

			buttonStyle.fontStyle = normalStyle.fontStyle;
			buttonStyle.normal.textColor = normalStyle.normal.textColor;
			buttonStyle.hover.textColor = normalStyle.hover.textColor;
			greyStyle = new GUIStyle(buttonStyle);
			greyStyle.normal.textColor = Color.grey;
			greyStyle.hover.textColor = Color.grey;
			selectionStyle = new GUIStyle(buttonStyle);
			selectionStyle.normal.textColor = Color.green;
			selectionStyle.hover.textColor = Color.green;
			for (int i = 0; i < gos.Length; i++)
			{
				// Only root objects go in the first column; clicking one starts a new selection
				// path with that object.
				if (gos[i].transform.parent == null)
				{
					if (GUILayout.Button(gos[i].name + ":" + gos[i].transform.childCount, parents.Count > 0 && gos[i] == parents[0] ? selectionStyle : buttonStyle))
					{
						parents.Clear();
						parents.Add(gos[i]);
						SetText(gos[i]);
					}
					GUILayout.Space(10);
				}
			}

			GUILayout.EndVertical();

			// Objects destroyed since they were chosen (a scene load) leave the selection, and
			// the fields show the new last one.
			if (parents.RemoveAll(p => p == null) > 0 && parents.Count > 0) SetText(parents[parents.Count - 1]);
			// Draws one column per selected object, listing its children. The child that is the
			// next path element is green, and inactive children are grey.
			for (int i = 0; i < parents.Count; i++)
			{
				int childCount = parents[i].transform.GetChildCount();
				GUILayout.BeginVertical();
				for (int k = 0; k < childCount; k++)
				{
					Transform child = parents[i].transform.GetChild(k);
					if (GUILayout.Button(child.name + ":" + child.childCount, i + 1 < parents.Count && parents[i + 1] == child.gameObject ? selectionStyle : (child.gameObject.active ? buttonStyle : greyStyle)))
					{
						// Clicking a child in column i cuts the path after element i, dropping
						// deeper selections, then appends the child. With path [Root, A, B],
						// clicking a child C of Root gives [Root, C].
						if (i + 1 < parents.Count)
						{
							parents.RemoveRange(i + 1, parents.Count - (i + 1));
						}
						parents.Add(child.gameObject);
						SetText(child.gameObject);
					}
					GUILayout.Space(10);
				}
				GUILayout.EndVertical();
			}

			GUILayout.EndHorizontal();

			EndScrollView();

			if (parents.Count > 0)
			{
				GUILayout.BeginHorizontal();

				GUILayout.Label("Position:", normalStyle);
				posX = GUILayout.TextField(posX, textBoxStyle);
				posY = GUILayout.TextField(posY, textBoxStyle);
				posZ = GUILayout.TextField(posZ, textBoxStyle);
				// Toggling between local and world refills the fields from the Transform in the
				// new space, because the fields are written back just below.
				bool prev = localPos;
				if (GUILayout.Button("Local? " + localPos, buttonStyle))
				{
					localPos = !localPos;
				}
				if(prev != localPos)
				{
					SetText(parents[parents.Count - 1]); 
				}

				GUILayout.EndHorizontal();

				GUILayout.BeginHorizontal();

				GUILayout.Label("Euler:", normalStyle);
				rotX = GUILayout.TextField(rotX, textBoxStyle);
				rotY = GUILayout.TextField(rotY, textBoxStyle);
				rotZ = GUILayout.TextField(rotZ, textBoxStyle);
				prev = localRot;
				if (GUILayout.Button("Local? " + localRot, buttonStyle))
				{
					localRot = !localRot;
				}
				if(prev != localRot) {
					SetText(parents[parents.Count - 1]);
				}


				GUILayout.EndHorizontal();

				GUILayout.BeginHorizontal();

				GUILayout.Label("LocalScale:", normalStyle);
				localScaleX = GUILayout.TextField(localScaleX, textBoxStyle);
				localScaleY = GUILayout.TextField(localScaleY, textBoxStyle);
				localScaleZ = GUILayout.TextField(localScaleZ, textBoxStyle);

				GUILayout.EndHorizontal();

				GUILayout.Space(10);

				GUILayout.BeginHorizontal();

				GUILayout.Label("Tag: " + parents[parents.Count - 1].tag, normalStyle);
				GUILayout.Label("Layer: " + LayerMask.LayerToName(parents[parents.Count - 1].layer), normalStyle);

				GUILayout.EndHorizontal();

				GUILayout.Space(10);

				// The fields are applied to the selected Transform on every call, not only after
				// an edit. Because SetText formats with two decimals, selecting an object sets a
				// position x of 1.234 to 1.23.
				SetPosition(parents[parents.Count - 1], posX, posY, posZ);
				SetRotation(parents[parents.Count - 1], rotX, rotY, rotZ);
				SetScale(parents[parents.Count - 1], localScaleX, localScaleY, localScaleZ);

				GUILayout.BeginHorizontal();
				// Deactivate and Activate change only the object's own active flag, while the
				// recursive buttons also set it on every descendant.
				if (parents[parents.Count - 1].active)
				{
					if (GUILayout.Button("Deactivate", buttonStyle))
					{
						parents[parents.Count - 1].active = false;
					}
					if (GUILayout.Button("Deactivate Recursively", buttonStyle))
					{
						parents[parents.Count - 1].SetActiveRecursively(false);
					}
				}
				else {
					if (GUILayout.Button("Activate", buttonStyle))
					{
						parents[parents.Count - 1].active = true;
					}
					if (GUILayout.Button("Activate Recursively", buttonStyle))
					{
						parents[parents.Count - 1].SetActiveRecursively(true);
					}
				}
				GUILayout.EndHorizontal();
			}
		}

		private void ShowPlayerPrefs()
		{
			GUILayout.Space(40);

			BeginScrollView();
			for(int i = 0; i < prefs.Count; i++)
			{
				GUILayout.BeginHorizontal();
				GUILayout.Label(prefs[i].Key, normalStyle);
				GUILayout.Label(prefs[i].Value.ToString(), warningStyle);
				GUILayout.EndHorizontal();
			}
			EndScrollView();
		}

		/// <summary>
		/// Writes the parsed vector to localPosition or to position, depending on the localPos
		/// toggle.
		/// </summary>
		private void SetPosition(GameObject go, string x, string y, string z)
		{
			if (localPos)
			{
				go.transform.localPosition = ToVector3(x, y, z);
			}
			else
				go.transform.position = ToVector3(x, y, z);
		}

		private void SetRotation(GameObject go, string x, string y, string z)
		{
			if (localRot)
				go.transform.localEulerAngles = ToVector3(x, y, z);
			else
				go.transform.eulerAngles = ToVector3(x, y, z);
		}

		private void SetScale(GameObject go, string x, string y, string z)
		{
			go.transform.localScale = ToVector3(x, y, z);
		}

		/// <summary>
		/// Parses the components in order and stops at the first failure, leaving that component
		/// and the rest at zero. For example, ("1", "x", "3") gives (1, 0, 0), and empty fields
		/// give zero.
		/// </summary>
		private static Vector3 ToVector3(string x, string y, string z)
		{
			Vector3 v = Vector3.zero;
			try
			{
				v.x = float.Parse(x);
				v.y = float.Parse(y);
				v.z = float.Parse(z);
			}
			catch (Exception)
			{

			}
			return v;
		}

		/// <summary>
		/// Fills the text fields from the Transform, each formatted with two decimals. Position and
		/// rotation are read in the space chosen by the local toggles, and scale is always local.
		/// </summary>
		private void SetText(GameObject go)
		{
			Vector3 p = localPos ? go.transform.localPosition : go.transform.position;
			Vector3 r = localRot ? go.transform.localEulerAngles : go.transform.eulerAngles;
			posX = p.x.ToString("0.00");
			posY = p.y.ToString("0.00");
			posZ = p.z.ToString("0.00");
			rotX = r.x.ToString("0.00");
			rotY = r.y.ToString("0.00");
			rotZ = r.z.ToString("0.00");
			localScaleX = go.transform.localScale.x.ToString("0.00");
			localScaleY = go.transform.localScale.y.ToString("0.00");
			localScaleZ = go.transform.localScale.z.ToString("0.00");
		}

		/// <summary>
		/// Uses Unity's Android Java bridge to start "logcat -c" through ProcessBuilder, clearing
		/// the device log when the console starts. Where the bridge or the process cannot be used,
		/// the exception is caught and nothing happens.
		/// </summary>
		private void ClearLog()
		{
			try
			{
				new AndroidJavaObject("java.lang.ProcessBuilder", new object[] { new string[] { "logcat", "-c" } }).Call<AndroidJavaObject>("redirectErrorStream", new object[] { true }).Call<AndroidJavaObject>("start", new object[] { });
			}
			catch (AndroidJavaException)
			{

			}
			catch (Exception)
			{

			}
		}

		private string ReadLogcat()
		{
			string logcat = "";
			try
			{
				var input = new AndroidJavaClass("java.lang.Runtime").CallStatic<AndroidJavaObject>("getRuntime").Call<AndroidJavaObject>("exec", new object[] { "logcat -d" }).Call<AndroidJavaObject>("getInputStream");
				var isr = new AndroidJavaObject("java.io.InputStreamReader", new object[] { input });
				var br = new AndroidJavaObject("java.io.BufferedReader", new object[] { isr });

				string line = "";

				while (!string.IsNullOrEmpty((line = br.Call<string>("readLine"))))
				{
					logcat += line;
				}
			}
			catch (AndroidJavaException)
			{
				return "";
			}
			catch (Exception)
			{
				return "";
			}
			return logcat;
		}
	}
}
