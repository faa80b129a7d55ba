/*
 * Checks that ScoreTracker truncates each category's sum before adding categories together, and
 * rejects unknown category names.
 */
using Scoring;
using Xunit;

namespace Game.Tests
{
	public class ScoreTrackerTests
	{
		[Fact]
		public void EachCategoryIsTruncatedBeforeSumming()
		{
			var tracker = new ScoringSystem.ScoreTracker();
			tracker.Increment(ScoringSystem.ScoreTracker.Distance, 2.6f);
			tracker.Increment(ScoringSystem.ScoreTracker.Time, 3.7f);
			tracker.Increment(ScoringSystem.ScoreTracker.Time, 1f);

			// Distance 2.6 truncates to 2, and Time 3.7 + 1 = 4.7 truncates to 4, giving 6, where
			// truncating the 7.3 total would give 7.
			Assert.Equal(6, tracker.GetScore());
			Assert.Equal(4, tracker.GetScore(ScoringSystem.ScoreTracker.Time));
			Assert.Equal(0, tracker.GetScore(ScoringSystem.ScoreTracker.Landing, ScoringSystem.ScoreTracker.Collectible));
			Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => tracker.Increment("unknown", 1));
		}
	}
}
