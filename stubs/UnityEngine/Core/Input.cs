// Stand-in for Unity's engine (UnityEngine): Input (state set through the stand-in's own setters), KeyCode, Touch, TouchPhase.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Moved = 1,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // Keys as set now; the frame snapshot is taken at the start of each Host.Step.
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_PressedSinceFrame = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_ReleasedSinceFrame = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_FrameHeld = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_FrameDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_FrameUp = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static Touch[] s_Touches = new Touch[0];

        // ------------------------------------------------------------ the stand-in's setters (runner and tests)

        // Press or release a key; GetKeyDown/GetKeyUp report it during the next frame only.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                if (s_Held.Add(key)) s_PressedSinceFrame.Add(key);
            }
            else
            {
                if (s_Held.Remove(key)) s_ReleasedSinceFrame.Add(key);
            }
        }

        public static void SetAxis(string axisName, float value) => s_Axes[axisName] = value;
        public static void SetAcceleration(Vector3 value) => acceleration = value;
        public static void SetMousePosition(Vector3 value) => mousePosition = value;
        public static void SetTouches(Touch[] touches) => s_Touches = touches ?? new Touch[0];

        // ------------------------------------------------------------ Unity API

        public static Vector3 acceleration { get; private set; }
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Nothing in this stub sets this property except Reset, so it is always zero, whereas
        /// Unity reports the scroll wheel's movement.
        /// </summary>
        public static Vector2 mouseScrollDelta { get; private set; }

        public static Touch[] touches => (Touch[])s_Touches.Clone();

        public static bool GetKey(KeyCode key) => s_FrameHeld.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_FrameDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_FrameUp.Contains(key);

        /// <summary>
        /// Only keys count here, whereas Unity's anyKeyDown is also true in the frame a mouse
        /// button is pressed.
        /// </summary>
        public static bool anyKeyDown => s_FrameDown.Count > 0;

        /// <summary>
        /// An axis never set with SetAxis gives 0 here, whereas Unity throws an ArgumentException
        /// for an axis that is not set up. The value is also returned unsmoothed.
        /// </summary>
        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out float v) ? v : 0f;

        internal static void NewFrame()
        {
            CopyInto(s_FrameDown, s_PressedSinceFrame);
            CopyInto(s_FrameUp, s_ReleasedSinceFrame);
            CopyInto(s_FrameHeld, s_Held);
            s_PressedSinceFrame.Clear();
            s_ReleasedSinceFrame.Clear();
        }

        private static void CopyInto(HashSet<KeyCode> target, HashSet<KeyCode> source)
        {
            target.Clear();
            target.UnionWith(source);
        }

        internal static void Reset()
        {
            s_Held.Clear();
            s_PressedSinceFrame.Clear();
            s_ReleasedSinceFrame.Clear();
            s_FrameHeld.Clear();
            s_FrameDown.Clear();
            s_FrameUp.Clear();
            s_Axes.Clear();
            s_Touches = new Touch[0];
            acceleration = Vector3.zero;
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
        }
    }

    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97,
        D = 100,
        S = 115,
        W = 119,
        F1 = 282,
        F2 = 283,
        LeftShift = 304,
        LeftControl = 306,
        LeftCommand = 310,
    }
}
