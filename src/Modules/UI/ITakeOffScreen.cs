using Core.Interface;
using Modules.GameLoop;

namespace Modules.UI
{
	/// <summary>
	/// Take-off HUD; it follows the session's events and scoring.
	/// </summary>
	public interface ITakeOffScreenView : IScreenView
	{
	}

	public interface ITakeOffScreenViewInfo : IScreenViewInfo
	{
		IGameStatus GameStatus { get; }
	}

	public interface ITakeOffScreenController : IScreenController
	{
	}
}
