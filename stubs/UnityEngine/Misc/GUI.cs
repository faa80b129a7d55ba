// Stand-in for Unity's engine (UnityEngine): immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIStyleState, GUISkin, GUIUtility, GUILayoutOption, FontStyle). Nothing is drawn: the calls keep plain state, run a window's function, and note the texts they were given (GUI.Drawn: one line per call or per horizontal group, buttons in brackets, text fields in angle brackets) for the frame's OnGUI. A press or typing asked for by the runner or a test (GUI.Press, GUI.Type) reaches the next frame's OnGUI; otherwise the calls return their inputs.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public string name = "";
        public float fixedWidth;
        public float fixedHeight;
        public int fontSize;
        public FontStyle fontStyle;
        public bool wordWrap;
        public bool richText = true;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public GUIStyleState focused = new GUIStyleState();

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name;
            fixedWidth = other.fixedWidth;
            fixedHeight = other.fixedHeight;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            wordWrap = other.wordWrap;
            richText = other.richText;
            normal = Copy(other.normal);
            hover = Copy(other.hover);
            active = Copy(other.active);
            focused = Copy(other.focused);
        }

        static GUIStyleState Copy(GUIStyleState s) => new GUIStyleState { textColor = s.textColor, background = s.background };

        // A style looked up by name in the current skin; here a fresh style with that name.
        public static implicit operator GUIStyle(string str) => new GUIStyle { name = str };
    }

    public sealed class GUILayoutOption
    {
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle verticalScrollbar = new GUIStyle { name = "verticalscrollbar", fixedWidth = 15f };
        public GUIStyle verticalScrollbarThumb = new GUIStyle { name = "verticalscrollbarthumb", fixedWidth = 15f };
    }

    public class GUI
    {
        public delegate void WindowFunction(int id);

        private static GUISkin currentSkin;

        public static bool enabled { get; set; } = true;

        public static GUISkin skin
        {
            get
            {
                if (currentSkin == null) currentSkin = ScriptableObject.CreateInstance<GUISkin>();
                return currentSkin;
            }
            set => currentSkin = value;
        }

        // The texts drawn by the last frame's OnGUI calls (the stand-in's own API, for the runner's show and tests).
        public static IReadOnlyList<string> Drawn => s_Drawn;
        private static readonly List<string> s_Drawn = new List<string>();
        private static List<string> s_Row;

        // A press or typing for the next frame's OnGUI (the stand-in's own API, for the runner and tests): the first
        // button or toolbar entry with that text is pressed; the field-th text field (from 1, in the order drawn)
        // returns the text. PressTaken tells whether the last press reached a button.
        public static void Press(string text)
        {
            s_PendingPress = text;
            PressTaken = false;
        }

        public static void Type(int field, string text) => s_PendingTyping = (field, text);
        public static bool PressTaken { get; private set; }
        private static string s_PendingPress, s_Press;
        private static (int field, string text)? s_PendingTyping, s_Typing;
        private static int s_Fields;

        // Host: before the frame's OnGUI messages; true if they deliver a press or typing, after which the Host sends
        // them again for the repaint (Unity's event pass, then its repaint pass), and Repaint starts the notes over.
        internal static bool NewFrame()
        {
            Repaint();
            s_Press = s_PendingPress;
            s_Typing = s_PendingTyping;
            s_PendingPress = null;
            s_PendingTyping = null;
            return s_Press != null || s_Typing != null;
        }

        internal static void Repaint()
        {
            s_Drawn.Clear();
            s_Row = null;
            s_Press = null;
            s_Typing = null;
            s_Fields = 0;
        }

        internal static bool Pressed(string text)
        {
            if (s_Press == null || s_Press != text) return false;
            s_Press = null;
            PressTaken = true;
            return true;
        }

        internal static string Field(string text)
        {
            s_Fields++;
            if (s_Typing?.field == s_Fields) text = s_Typing.Value.text;
            Note("<" + text + ">");
            return text;
        }

        internal static void Note(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            if (s_Row != null) s_Row.Add(text);
            else s_Drawn.Add(text);
        }

        internal static void Row(bool begin)
        {
            if (begin) s_Row ??= new List<string>();
            else if (s_Row != null)
            {
                string row = string.Join("  ", s_Row);
                s_Row = null;
                Note(row);
            }
        }

        public static void Label(Rect position, string text, GUIStyle style) => Note(text);
        public static bool Button(Rect position, string text, GUIStyle style) { Note(text); return Pressed(text); }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Note(text);
            func(id);
            return clientRect;
        }
        public static void BringWindowToFront(int windowID) { }
        public static void FocusWindow(int windowID) { }
    }

    public class GUILayout
    {
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Note(text);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Note("[" + text + "]"); return GUI.Pressed(text); }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Field(text);
        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Note(text); return text; }
        public static int Toolbar(int selected, string[] texts, GUIStyle style, params GUILayoutOption[] options)
        {
            GUI.Note(string.Join("  ", texts.Select(t => "[" + t + "]")));
            int pressed = System.Array.FindIndex(texts, GUI.Pressed);
            return pressed >= 0 ? pressed : selected;
        }
        public static void Space(float pixels) { }
        public static void BeginHorizontal(params GUILayoutOption[] options) => GUI.Row(true);
        public static void EndHorizontal() => GUI.Row(false);
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
    }

    public class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }
}
