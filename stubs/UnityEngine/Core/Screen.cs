// Stand-in for Unity's engine (UnityEngine): Screen and SystemInfo — plain values of a 1920x1080 desktop.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum ScreenOrientation
    {
        LandscapeLeft = 3,
    }

    public static class Screen
    {
        /// <summary>
        /// The width and height stay at 1920 by 1080 unless internal code changes them, and the
        /// refresh rate is fixed at 60. Unity instead reports the real window and display mode.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static int sleepTimeout { get; set; } = -2;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool fullScreen { get; set; } = true;

        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };

        internal static void Reset()
        {
            width = 1920;
            height = 1080;
            sleepTimeout = -2;
            orientation = ScreenOrientation.LandscapeLeft;
            fullScreen = true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Stand-in PC";
        public static string graphicsDeviceName => "Null Device";
        public static GraphicsDeviceType graphicsDeviceType => GraphicsDeviceType.Null;
        public static string graphicsDeviceVersion => "NULL 1.0 [1.0]";
        public static int graphicsMemorySize => 1024;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => "Generic CPU";
        public static int systemMemorySize => 8192;
    }
}
