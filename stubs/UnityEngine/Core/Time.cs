// Stand-in for Unity's engine (UnityEngine): Time — simulated frames of a fixed 1/60 s step.
namespace UnityEngine
{
    public static class Time
    {
        internal const double FrameStep = 1.0 / 60.0;

        internal static int s_FrameCount;
        internal static double s_Time;
        internal static double s_Unscaled;
        internal static double s_FixedTime;
        internal static double s_LevelLoadTime;
        internal static bool s_InFixedUpdate;
        private static float s_TimeScale = 1f;
        private static float s_FixedDeltaTime = 0.02f;

        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = value < 0f ? 0f : value;
        }

        /// <summary>
        /// Both unscaledDeltaTime and realtimeSinceStartup follow simulated 1/60 s frames. In Unity
        /// they measure real elapsed time.
        /// </summary>
        public static float unscaledDeltaTime => (float)FrameStep;
        public static float deltaTime => s_InFixedUpdate ? s_FixedDeltaTime : (float)(FrameStep * s_TimeScale);
        public static float maximumDeltaTime { get; set; } = 0.3333333f;

        public static float fixedDeltaTime
        {
            get => s_FixedDeltaTime;
            set => s_FixedDeltaTime = value <= 0.0001f ? 0.0001f : value;
        }

        public static float time => s_InFixedUpdate ? (float)s_FixedTime : (float)s_Time;
        public static float realtimeSinceStartup => (float)s_Unscaled;
        public static float timeSinceLevelLoad => (float)(s_Time - s_LevelLoadTime);

        internal static void Advance()
        {
            s_FrameCount++;
            s_Unscaled += FrameStep;
            s_Time += FrameStep * s_TimeScale;
        }

        internal static void Reset()
        {
            s_FrameCount = 0;
            s_Time = 0;
            s_Unscaled = 0;
            s_FixedTime = 0;
            s_LevelLoadTime = 0;
            s_InFixedUpdate = false;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
            maximumDeltaTime = 0.3333333f;
        }
    }
}
