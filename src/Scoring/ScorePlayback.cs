using Networking;
using UnityEngine;

namespace Scoring
{
    /// <summary>
    /// Replays a stored run: the score it had at a distance, interpolated between its checkpoints
    /// (recorded in order of distance). Before its first checkpoint the score is 0, after its last
    /// it stays at the last score.
    /// </summary>
    public class ScorePlayback
    {
        private readonly Checkpoint[] checkpoints;

        public ScorePlayback(Checkpoint[] checkpoints)
        {
            this.checkpoints = checkpoints;
        }

        public int GetScore(int distance)
        {
            if (checkpoints.Length == 0 || distance < checkpoints[0].distance)
                return 0;

            for (var i = 1; i < checkpoints.Length; i++)
            {
                var next = checkpoints[i];
                if (distance >= next.distance)
                    continue;

                // For example, 100 points at 50 m and 300 at 150 m give 200 at 100 m.
                var previous = checkpoints[i - 1];
                float t = (float)(distance - previous.distance) / (next.distance - previous.distance);
                return Mathf.RoundToInt(Mathf.Lerp(previous.score, next.score, t));
            }

            return checkpoints[checkpoints.Length - 1].score;
        }
    }
}
