// Stand-in for Unity's engine (UnityEngine): Random, over System.Random with a fixed seed.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(0);

        // Every start draws the same numbers, as the simulated time makes every run exact.
        internal static void Reset() => rng = new System.Random(0);

        // min and max inclusive, as in Unity.
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);

        // max exclusive; returns min when max <= min, as in Unity.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            return rng.Next(minInclusive, maxExclusive);
        }
    }
}
