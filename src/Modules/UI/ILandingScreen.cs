using Core.Interface;

namespace Modules.UI
{
	/// <summary>
	/// Landing HUD; it shows the landing feedback.
	/// </summary>
	public interface ILandingScreenView : IScreenView
	{
	}

	public interface ILandingScreenViewInfo : IScreenViewInfo
	{
	}

	public interface ILandingScreenController : IScreenController
	{
	}
}
