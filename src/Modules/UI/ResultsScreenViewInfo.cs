/*
 * Immutable set of integer values shown on the results screen: time, point categories, highscore
 * and leaderboard position, all fixed at construction.
 */
namespace Modules.UI
{
    public class ResultsScreenViewInfo : IResultsScreenViewInfo
    {
        public int RemainingTime { get; }
        public int DistancePoints { get; }
        public int Highscore { get; }
        public int LeaderboardPosition { get; }
        public int RemainingTimeBonus { get; }
        public int TakeoffPoints { get; }
        public int LandingPoints { get; }
        public int TotalPoints { get; }

        /// <summary>
        /// All eight parameters are ints, so swapping two arguments still compiles; callers must
        /// keep exactly this order. The assignment order inside the constructor has no effect.
        /// </summary>
        public ResultsScreenViewInfo(int remainingTime, int distancePoints, int highscore, int leaderboardPosition,
            int remainingTimeBonus, int takeoffPoints, int landingPoints, int totalPoints)
        {
            DistancePoints = distancePoints;
            RemainingTime = remainingTime;
            Highscore = highscore;
            LeaderboardPosition = leaderboardPosition;
            RemainingTimeBonus = remainingTimeBonus;
            TakeoffPoints = takeoffPoints;
            LandingPoints = landingPoints;
            TotalPoints = totalPoints;
        }
    }
}
