using System.Collections.Generic;
using Networking;
using UnityEngine;

namespace Scoring
{
    /// <summary>
    /// Adds a checkpoint (distance, score) to the list each time the distance reaches the next
    /// multiple of recordStep. For example, with a step of 50 and updates at 0, 30, 55 and 120,
    /// checkpoints are kept at 0, 55 and 120.
    /// </summary>
    public class ScoreRecorder
    {
        private readonly int recordStep;
        private readonly List<Checkpoint> checkpoints;
        private int nextRecordDistance;

        public ScoreRecorder(int recordStep, List<Checkpoint> checkpoints)
        {
            // A step of 0 (the field's default) would divide by zero; one metre is the finest grid.
            this.recordStep = Mathf.Max(1, recordStep);
            this.checkpoints = checkpoints;
        }

        public void OnScoreUpdated(int distance, int score)
        {
            if (distance < nextRecordDistance)
                return;

            checkpoints.Add(new Checkpoint { distance = distance, score = score });
            nextRecordDistance = NextStep(distance);
        }

        private int NextStep(int distance)
        {
            return (distance / recordStep + 1) * recordStep;
        }
    }
}
