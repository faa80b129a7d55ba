/*
 * Marker interfaces for the loading screen's view and controller, with no members.
 */
using Core.Interface;

namespace Modules.UI
{
	public interface ILoadingScreenView : IScreenView
	{
	}

	public interface ILoadingScreenController : IScreenController
	{
	}
}
