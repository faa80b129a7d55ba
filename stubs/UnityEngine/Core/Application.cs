// Stand-in for Unity's engine (UnityEngine): Application (paths, version, log event, OpenURL as a log line, Quit), SystemLanguage, RuntimePlatform, NetworkReachability.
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
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string temporaryCachePath => Path.Combine(s_PersistentDataPath, "Temp");
        public static string consoleLogPath => string.Empty;

        public static string version { get; internal set; } = "1.0";
        public static string productName { get; internal set; } = "FlightGame";
        public static string companyName { get; internal set; } = "DefaultCompany";
        public static string identifier { get; internal set; } = "com.DefaultCompany.FlightGame";
        public static string unityVersion => "2019.4.0f1";
        public static string buildGUID => string.Empty;

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static bool isConsolePlatform => false;
        public static bool isFocused => true;
        public static bool isBatchMode => true;

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // True once Quit was called; the runner stops stepping.
        internal static bool s_QuitRequested;

        public static void OpenURL(string url)
        {
            Debug.Log("[url] " + url);
        }

        public static void Quit() => Quit(0);

        public static void Quit(int exitCode)
        {
            if (s_QuitRequested) return;
            s_QuitRequested = true;
            Host.SendToAll("OnApplicationQuit");
            try { quitting?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
        public static string loadedLevelName => SceneManager.GetActiveScene().name;

        public static void LoadLevel(int index)
        {
            Debug.Log("LoadLevel " + index);
        }

        public static void LoadLevel(string name)
        {
            Debug.Log("LoadLevel " + name);
        }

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
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17,
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42,
        Hungarian = 18,
    }
}
