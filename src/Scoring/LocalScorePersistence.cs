using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Networking;
using Newtonsoft.Json;
using Players;
using UnityEngine;

namespace Scoring
{
    /// <summary>
    /// Keeps the scores of finished runs (best first) and the full best run (player, score,
    /// checkpoints, bonuses) in PlayerPrefs, as one JSON document under ScoresKey:
    /// {"scores":[{"id":"1","name":"1","seat":1,"score":1520},...],
    ///  "best":{"id":"1","name":"1","seat":1,"score":1520,"checkpoints":[{"distance":0,"score":0},...],
    ///          "bonuses":[{"id":"takeoff","points":300},...]}}
    /// </summary>
    public class LocalScorePersistence : IScorePersistence
    {
        private const string ScoresKey = "LocalScores";

        [Serializable]
        private class StoredScore
        {
            public string id;
            public string name;
            public int seat;
            public int score;
        }

        [Serializable]
        private class StoredScores
        {
            public List<StoredScore> scores = new List<StoredScore>();
            public Player? best;
        }

        private StoredScores stored = new StoredScores();

        public int HighScore => stored.best?.score ?? 0;

        /// <summary>
        /// Player.None while no run has been stored.
        /// </summary>
        public Player HighScorePlayer => stored.best ?? Player.None;

        public IEnumerator Init()
        {
            stored = Load();
            yield break;
        }

        public IEnumerator RegisterScore(GamePlayer player, Checkpoint[] checkpoints, BonusScore[] bonuses, Action<int> onLeaderboardPosition)
        {
            // The run's score is the sum of its bonuses (see ToPlayerDto).
            Player run = player.ToPlayerDto(checkpoints, bonuses);

            // Equal scores share a place: the place is one more than the number of better scores.
            int position = stored.scores.Count(storedScore => storedScore.score > run.score) + 1;

            stored.scores.Add(new StoredScore { id = run.id, name = run.name, seat = run.seat, score = run.score });
            stored.scores = stored.scores.OrderByDescending(storedScore => storedScore.score).ToList();

            // A tie keeps the earlier best run.
            if (stored.best == null || run.score > stored.best.Value.score)
            {
                stored.best = run;
            }

            Save(stored);
            onLeaderboardPosition?.Invoke(position);
            yield break;
        }

        private static StoredScores Load()
        {
            string json = PlayerPrefs.GetString(ScoresKey, string.Empty);
            if (string.IsNullOrEmpty(json))
                return new StoredScores();

            return JsonConvert.DeserializeObject<StoredScores>(json);
        }

        private static void Save(StoredScores scores)
        {
            PlayerPrefs.SetString(ScoresKey, JsonConvert.SerializeObject(scores));
            PlayerPrefs.Save();
        }
    }
}
