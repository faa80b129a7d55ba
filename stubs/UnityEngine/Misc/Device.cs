// Stand-in for Unity's engine (UnityEngine): Resolution, SleepTimeout, StaticBatchingUtility, Caching (device and engine services, no work to do here).
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class StaticBatchingUtility
    {
        // Batching is a renderer optimisation: nothing to do.
        public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
    }

    public static class Caching
    {
        // There is no engine asset-bundle cache here.
        public static bool ClearCache() => true;
    }
}
