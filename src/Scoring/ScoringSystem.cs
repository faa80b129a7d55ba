/*
 * Tracks one game's score by category (take-off, landing, time, distance and collectibles) and
 * applies a multiplier that grows with a streak of collected tokens and falls back when a timer is
 * missed. Init must run first. It resets the tracker and streak, loads the stored high score,
 * prepares the checkpoint recorder and high-score playback, and subscribes to TimerMissed. Between
 * BeginScoringDistance and EndScoringDistance, a coroutine turns distance travelled into points
 * every 0.1 s and feeds the recorder. GameHasEnded adds the time bonus, submits every category and
 * drops the TimerMissed listener.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Core.DataTypes.Id;
using Modules.GameLoop;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using Networking;
using UnityEngineInternal;
using Util;
using Debug = UnityEngine.Debug;
using Modules.Sound;

namespace Scoring
{
    [CreateAssetMenu(fileName = "ScoringSystem")]
    public class ScoringSystem : ScriptableObject
    {
        private float lastDistanceTick;
        private IGameStatus GameStatus;
        private int successiveTokenCollected;
        private int currentMultiplier;

        /// <summary>
        /// Per-category totals for one run, held as floats. Only the five keys created in the
        /// constructor exist, so Increment with any other key throws KeyNotFoundException.
        /// </summary>
        public class ScoreTracker
        {
            public const string TakeOff = "takeoff";
            public const string Landing = "landing";
            public const string Time = "time";
            public const string Distance = "distance";
            public const string Collectible = "collectible";

            public List<Checkpoint> Checkpoints { get; }
            public Dictionary<string, float> Scores { get; }

            public ScoreTracker()
            {
                Checkpoints = new List<Checkpoint>();
                Scores = new Dictionary<string, float>
                {
                    {TakeOff, 0},
                    {Landing, 0},
                    {Time, 0},
                    {Distance, 0},
                    {Collectible, 0}
                };
            }
            
            public void Increment(string key, float value) { Scores[key] += value; }
            /// <summary>
            /// Each category is truncated to int before summing; for example, 2.7 and 3.6 give 2 +
            /// 3 = 5, not 6.
            /// </summary>
            public int GetScore(params string[] scoreType) { return scoreType.Sum(key => (int)Scores[key]); }
            public int GetScore() { return GetScore(TakeOff, Landing, Time, Distance, Collectible); }
        }

        private bool ShouldUpdate { get; set; }
        [SerializeField] private float scoreByMeter = 1f;
        [SerializeField] private MultiplierStage[] multiplierStages = new MultiplierStage[] { };

        private Coroutine updaterCoroutine;
        private ScoreRecorder scoreRecorder;
        private ScorePlayback scorePlayback;
        private ScoringSystem.ScoreTracker scoreTracker;
        [SerializeField] private int recordStep;
        [SerializeField] private float pointsPerSeconds;
        private IScorePersistence scorePersistence;
        public Player HighScorePlayer { get => scorePersistence.HighScorePlayer; }
        public int SuccessiveTokenCollected { get { return successiveTokenCollected; } }
        public int CurrentMultiplier { get { return currentMultiplier; } }

        /// <summary>
        /// A new snapshot on every read; it does not follow later changes.
        /// </summary>
        public MultiplierData ActiveMultiplier { get { return new MultiplierData(SuccessiveTokenCollected, CurrentMultiplier); } }
        public int RealTimeScore { get; private set; }

        public int LeaderBoardPosition { get; private set; }

        public class MultiplierData
        {
            private int successiveTokenCollected;
            private int multiplier;
            public int TokenCollected
            {
                get
                {
                    return successiveTokenCollected;
                }
            }

            public int Multiplier
            {
                get
                {
                    return multiplier;
                }
            }

            public MultiplierData(int tokenCollected, int currentMul)
            { 
                successiveTokenCollected =  tokenCollected; multiplier = currentMul; 
            }
        }

        /// <summary>
        /// The asset's fields outlive a single game, so each Init rebuilds the tracker and zeroes
        /// the streak first.
        /// </summary>
        public IEnumerator Init(IGameStatus gameStatus)
        {
            scoreTracker = new ScoreTracker();
            successiveTokenCollected = 0;
            scorePersistence = new LocalScorePersistence();
            yield return scorePersistence.Init();
            // The recorder is given the tracker's own checkpoint list, which GameHasEnded later
            // submits.
            scoreRecorder = new ScoreRecorder(recordStep, scoreTracker.Checkpoints);
            // Playback is built from the stored high-score player's checkpoints and backs
            // GetHighScoreRelative.
            scorePlayback = new ScorePlayback(scorePersistence.HighScorePlayer.checkpoints);

            // Sorting by TimersCollected in ascending order lets LastOrDefault pick the highest
            // stage reached. With stages at 0, 5 and 10 timers and 7 collected, the stage at 5
            // applies. Right after the reset, this gives the stage for a streak of 0.
            multiplierStages = multiplierStages.OrderBy(stage => stage.TimersCollected).ToArray();
            currentMultiplier = multiplierStages.LastOrDefault(stage => stage.TimersCollected <= SuccessiveTokenCollected).Multiplier;

            GameStatus = gameStatus;
            GameStatus.Events.AddListener(new EventId("TimerMissed"), TimerMissed);
        }

        public void BeginScoringDistance()
        {
            // Guards against starting a second updater while one is running.
            if(updaterCoroutine != null)
                return;
            
            ShouldUpdate = true;
            // Starting from the current distance means ground covered before this call earns
            // nothing.
            lastDistanceTick = GameStatus.TotalDistance;
            updaterCoroutine = GameEngine.CoroutineRunner(Updater());
        }

        public void EndScoringDistance()
        {
            if (updaterCoroutine == null)
                return;
            
            // Scores the distance covered since the last 0.1 s tick so it is not lost when
            // stopping.
            OnUpdate();
            ShouldUpdate = false;
            GameEngine.CoroutineStopper(updaterCoroutine);
            updaterCoroutine = null;
        }

        public void AddScoreWithMultiplier(string scoreType, float increment)
        {
            // For example, 12.5 m at scoreByMeter 1 with multiplier 2 adds 25 points.
            AddScore(scoreType, increment * CurrentMultiplier);
        }

        public void AddScore(string scoreType, float increment)
        {
            scoreTracker.Increment(scoreType, increment);
        }

        public int GetScore(params string[] scoreType)
        {
            if (scoreType.Length == 0) return scoreTracker.GetScore();
            return scoreTracker.GetScore(scoreType);
        }

        IEnumerator Updater()
        {
            while (ShouldUpdate)
            {
                OnUpdate();
                yield return new WaitForSeconds(0.1f);
            }
        }

        void OnUpdate()
        {
            // Only the distance since the previous tick is scored, so each metre counts once;
            // lastDistanceTick is advanced at the end.
            var dist = this.GameStatus.TotalDistance - this.lastDistanceTick;

            AddScoreWithMultiplier(ScoreTracker.Distance, dist * scoreByMeter);
            // The live score counts only collectibles and distance; take-off, landing and time
            // points are left out.
            RealTimeScore = scoreTracker.GetScore(ScoreTracker.Collectible, ScoreTracker.Distance);
            
            // Distance is truncated to whole metres for the recorder.
            scoreRecorder.OnScoreUpdated((int)GameStatus.TotalDistance, RealTimeScore);
            lastDistanceTick = this.GameStatus.TotalDistance;
        }

        public void AddToMultiplierCounter()
        {
            successiveTokenCollected = SuccessiveTokenCollected + 1;
            var multiplier = multiplierStages.LastOrDefault(stage => stage.TimersCollected <= SuccessiveTokenCollected).Multiplier;
            // The sound plays only when the multiplier actually rises; the multiplierUpdate event
            // fires on every token.
            if (multiplier > currentMultiplier)
            {
                GameEngine.Module<ISoundModule>().PlaySound(new SoundId("multiplierincrease"), null);
            }

            currentMultiplier = multiplier;
            GameStatus.Events.Trigger(new EventId("multiplierUpdate"), new MultiplierData(successiveTokenCollected, currentMultiplier));
        }

        private void TimerMissed()
        {
            // A miss drops the streak to zero, which falls back to the stage for zero timers, with
            // a sound only if that multiplier is lower than before.
            successiveTokenCollected = 0;
            var multiplier = multiplierStages.LastOrDefault(stage => stage.TimersCollected <= SuccessiveTokenCollected).Multiplier;
            if (multiplier < currentMultiplier)
            {
                GameEngine.Module<ISoundModule>().PlaySound(new SoundId("multiplierdecrease"), null);
            }
      
            currentMultiplier = multiplier;
            GameStatus.Events.Trigger(new EventId("multiplierUpdate"), new MultiplierData(successiveTokenCollected, currentMultiplier));
        }
        
        public int GetHighScoreRelative()
        {
            // The playback score at the current distance, truncated to whole metres.
            return scorePlayback.GetScore((int) GameStatus.TotalDistance);
        }

        public int GetHighScore()
        {
            return scorePersistence.HighScore;
        }

        public IEnumerator GameHasEnded()
        {
            // The time bonus uses the multiplier at the moment the game ends; for example, 20 s
            // left × 10 points per second × multiplier 2 = 400.
            scoreTracker.Increment(ScoreTracker.Time, GameStatus.TimeManager.RemainingTime * pointsPerSeconds * currentMultiplier);
            // All five categories are sent as BonusScore entries with values truncated to int, and
            // the callback stores the leaderboard position.
            yield return scorePersistence.RegisterScore(GameStatus.ActivePlayer, scoreTracker.Checkpoints.ToArray(),
                scoreTracker.Scores.Select(score => new BonusScore { id = score.Key, points = (int) score.Value }).ToArray(),
                position => { LeaderBoardPosition = position; });
            // Removed only after the score has been registered; the next Init adds it again.
            GameStatus.Events.RemoveListener(new EventId("TimerMissed"), TimerMissed);
        }
    }
}
