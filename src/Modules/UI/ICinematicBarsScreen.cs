using Core.Interface;

namespace Modules.UI
{
	/// <summary>
	/// Letterbox bars kept on the Modal layer for the whole app.
	/// </summary>
	public interface ICinematicBarsScreenView : IScreenView
	{
	}

	public interface ICinematicBarsScreenController : IScreenController
	{
	}
}
