namespace Core.Interface
{
	/// <summary>
	/// Data handed to a screen controller when its screen is shown.
	/// </summary>
	public interface IScreenControllerInfo
	{
	}
}
