using System;

namespace Networking
{
    /// <summary>
    /// The live score of a run at a distance (metres), recorded every few metres.
    /// </summary>
    [Serializable]
    public class Checkpoint
    {
        public int distance;
        public int score;
    }
}
