namespace Core.Interface
{
	/// <summary>
	/// Data handed to a screen view when its screen is shown; each screen casts it to its own info.
	/// </summary>
	public interface IScreenViewInfo
	{
	}
}
