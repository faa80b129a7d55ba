// Stand-in for Unity's engine (UnityEngine): RenderSettings, the scene's lighting settings, kept and not drawn.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }

        static RenderSettings() => Reset();

        // For Host.Reset: Unity's defaults for a new scene.
        internal static void Reset()
        {
            ambientLight = new Color(0.212f, 0.227f, 0.259f, 1f);
            fog = false;
            fogColor = Color.gray;
            fogDensity = 0.01f;
        }
    }
}
