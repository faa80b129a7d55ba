using System;
using Core.DataTypes.Id;
using Core.Interface;

namespace Modules.UI
{
	/// <summary>
	/// Tutorial screen; it either closes or starts a game with the chosen input and sequence.
	/// </summary>
	public interface IHowToPlayScreenView : IScreenView
	{
		event Action<InputId, string> StartGameClick;
		event Action Close;

		bool StartGameOnCloseScreen { get; }
	}

	public interface IHowToPlayScreenViewInfo : IScreenViewInfo
	{
	}
}
