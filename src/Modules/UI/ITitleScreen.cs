using System;
using Core.Interface;

namespace Modules.UI
{
	/// <summary>
	/// Title screen; raises StartGameClick when the player starts a game.
	/// </summary>
	public interface ITitleScreenView : IScreenView
	{
		event Action StartGameClick;
	}

	public interface ITitleScreenController : IScreenController
	{
	}
}
