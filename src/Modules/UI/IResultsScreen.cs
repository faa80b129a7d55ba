/*
 * Declares the results view, an info type carrying the run's point totals, and a controller with
 * no members.
 */
using Core.Interface;

namespace Modules.UI
{
	/// <summary>
	/// Results screen with the run's score breakdown.
	/// </summary>
	public interface IResultsScreenView : IScreenView
	{
	}

	/// <summary>
	/// Every value is an int, so fractional time or points must be rounded before they reach this
	/// screen.
	/// </summary>
	public interface IResultsScreenViewInfo : IScreenViewInfo
	{
		int RemainingTime { get; }
		int DistancePoints { get; }
		int Highscore { get; }
		int RemainingTimeBonus { get; }
		int TakeoffPoints { get; }
		int LandingPoints { get; }
		int TotalPoints { get; }
	}

	public interface IResultsScreenController : IScreenController
	{
	}
}
