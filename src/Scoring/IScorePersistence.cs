using System;
using System.Collections;
using Networking;
using Players;

namespace Scoring
{
    /// <summary>
    /// Stores finished runs and the best one. Init must finish before any other member is used.
    /// </summary>
    public interface IScorePersistence
    {
        int HighScore { get; }
        Player HighScorePlayer { get; }

        IEnumerator Init();

        /// <summary>
        /// Stores the run and calls back with its 1-based place among the stored scores.
        /// </summary>
        IEnumerator RegisterScore(GamePlayer player, Checkpoint[] checkpoints, BonusScore[] bonuses, Action<int> onLeaderboardPosition);
    }
}
