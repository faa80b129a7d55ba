/*
 * Marker interfaces for the pause screen's view and controller, with no members.
 */
using Core.Interface;

namespace Modules.UI
{
	public interface IPauseScreenView : IScreenView
	{
	}

	public interface IPauseScreenController : IScreenController
	{
	}
}
