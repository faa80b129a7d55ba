// Stand-in for Unity's engine (UnityEngine): Application (paths, version, log event, OpenURL as a log line, LoadLevel through SceneManager), SystemLanguage, NetworkReachability.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        internal static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistent");

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;
        public static event Action<bool> focusChanged;

        public static string persistentDataPath => s_PersistentDataPath;
        public static string streamingAssetsPath => Host.StreamingAssetsPath;

        /// <summary>
        /// These are fixed defaults here that only internal code can set; in Unity they come from
        /// the player settings and are read-only.
        /// </summary>
        public static string version { get; internal set; } = "1.0";
        public static string productName { get; internal set; } = "FlightGame";

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        /// <summary>
        /// These are settable here, and Reset puts them back to English and LAN reachability; in
        /// Unity both are read-only and reflect the device.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // True once Quit was called; the runner stops stepping.
        internal static bool s_QuitRequested;

        public static void OpenURL(string url)
        {
            Debug.Log("[url] " + url);
        }

        public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;

        public static void LoadLevel(int index) => SceneManager.LoadLevel(null, index);

        public static void LoadLevel(string name) => SceneManager.LoadLevel(name, -1);

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            LogCallback threaded = logMessageReceivedThreaded;
            try
            {
                handler?.Invoke(condition, stackTrace, type);
                threaded?.Invoke(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("[error] " + e.GetType().Name + ": " + e.Message);
            }
        }

        internal static void Reset(string persistentDataPath)
        {
            s_PersistentDataPath = persistentDataPath;
            logMessageReceived = null;
            logMessageReceivedThreaded = null;
            quitting = null;
            focusChanged = null;
            s_QuitRequested = false;
            targetFrameRate = -1;
            runInBackground = false;
            systemLanguage = SystemLanguage.English;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    public enum NetworkReachability
    {
        ReachableViaLocalAreaNetwork = 2,
    }

    public enum SystemLanguage
    {
        English = 10,
    }
}
