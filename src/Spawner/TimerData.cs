using System;
using Core.DataTypes.Id;

namespace Spawner
{
    /// <summary>
    /// What a timer collectible gives when the aircraft reaches it: the payload of the
    /// "TimerCollected" event.
    /// </summary>
    [Serializable]
    public class TimerData
    {
        public SoundId soundId;
        /// <summary>Points, before the multiplier.</summary>
        public int score;
        /// <summary>Seconds added to the countdown.</summary>
        public float time;
    }
}
