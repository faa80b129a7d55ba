using Core.Interface;
using Modules.GameLoop;

namespace Modules.UI
{
	/// <summary>
	/// Flight HUD; it follows the session's score, time and multiplier.
	/// </summary>
	public interface IFlyingHudScreenView : IScreenView
	{
	}

	public interface IFlyingHudScreenViewInfo : IScreenViewInfo
	{
		IGameStatus GameStatus { get; }
	}
}
