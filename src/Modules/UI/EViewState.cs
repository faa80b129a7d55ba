using System;

namespace Modules.UI
{
	/// <summary>
	/// State flags of a loaded screen; Loaded combines with one of the reveal or hide states.
	/// </summary>
	[Flags]
	public enum EViewState
	{
		None = 0,
		Loading = 1 << 0,
		Loaded = 1 << 1,
		Revealing = 1 << 2,
		Revealed = 1 << 3,
		Hiding = 1 << 4,
		Hidden = 1 << 5,
	}
}
