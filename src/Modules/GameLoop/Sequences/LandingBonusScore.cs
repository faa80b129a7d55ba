/*
 * Serializable settings that hold a maximum distance, a score, a ratio curve and a center point.
 */
using UnityEngine;

namespace Modules.GameLoop.Sequences
{
    [System.Serializable]
    public class LandingBonusScore
    {
        public float maxDistance;
        public float score;
        public AnimationCurve ratio;
        public Vector3 centerPoint;
    }
}
