/*
 * Marker interfaces for the SprintZero screen's view and controller, with no members.
 */
using Core.Interface;

namespace Modules.UI
{
	public interface ISprintZeroScreenView : IScreenView
	{
	}

	public interface ISprintZeroScreenController : IScreenController
	{
	}
}
