using Core.Interface;

namespace Modules.UI
{
	/// <summary>
	/// Cloud cover shown between scenes.
	/// </summary>
	public interface ISceneTransitionScreenView : IScreenView
	{
	}

	public interface ISceneTransitionScreenController : IScreenController
	{
	}
}
