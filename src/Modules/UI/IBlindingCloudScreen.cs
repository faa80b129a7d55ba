/*
 * Marker interfaces for the blinding cloud view and controller, with no members.
 */
using Core.Interface;

namespace Modules.UI
{
	public interface IBlindingCloudScreenView : IScreenView
	{
	}

	public interface IBlindingCloudScreenController : IScreenController
	{
	}
}
