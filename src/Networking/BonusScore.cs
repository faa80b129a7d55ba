using System;

namespace Networking
{
    /// <summary>
    /// The points a run earned in one score category (takeoff, landing, time, distance, collectible).
    /// </summary>
    [Serializable]
    public class BonusScore
    {
        public string id;
        public int points;
    }
}
