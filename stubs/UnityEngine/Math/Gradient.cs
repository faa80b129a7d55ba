// Stand-in for Unity's engine (UnityEngine): Gradient with its colour and alpha keys.
using System;

namespace UnityEngine
{
    public enum GradientMode
    {
        Blend = 0,
        Fixed = 1
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        // Serialized keys, sorted by time; Unity's default gradient is opaque white.
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        /// <summary>
        /// Both key arrays are plain fields, so edits to their elements take effect at once, and no
        /// key limit is enforced. In Unity, colorKeys and alphaKeys are properties that copy, and a
        /// gradient holds at most eight keys of each kind.
        /// </summary>
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        public GradientMode mode = GradientMode.Blend;

        public Color Evaluate(float time)
        {
            Color c = EvaluateColor(time);
            c.a = EvaluateAlpha(time);
            return c;
        }

        Color EvaluateColor(float t)
        {
            if (colorKeys == null || colorKeys.Length == 0) return Color.white;
            if (t <= colorKeys[0].time) return colorKeys[0].color;
            for (int i = 1; i < colorKeys.Length; i++)
            {
                GradientColorKey k0 = colorKeys[i - 1], k1 = colorKeys[i];
                if (t <= k1.time)
                {
                    if (mode == GradientMode.Fixed) return k1.color;
                    float span = k1.time - k0.time;
                    return span <= 0f ? k1.color : Color.LerpUnclamped(k0.color, k1.color, (t - k0.time) / span);
                }
            }
            return colorKeys[colorKeys.Length - 1].color;
        }

        float EvaluateAlpha(float t)
        {
            if (alphaKeys == null || alphaKeys.Length == 0) return 1f;
            if (t <= alphaKeys[0].time) return alphaKeys[0].alpha;
            for (int i = 1; i < alphaKeys.Length; i++)
            {
                GradientAlphaKey k0 = alphaKeys[i - 1], k1 = alphaKeys[i];
                if (t <= k1.time)
                {
                    if (mode == GradientMode.Fixed) return k1.alpha;
                    float span = k1.time - k0.time;
                    return span <= 0f ? k1.alpha : k0.alpha + (k1.alpha - k0.alpha) * (t - k0.time) / span;
                }
            }
            return alphaKeys[alphaKeys.Length - 1].alpha;
        }
    }
}
