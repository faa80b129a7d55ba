namespace Modules.UI
{
	/// <summary>
	/// Prefab variant of a screen, the key of ScreenConfig's variant map.
	/// </summary>
	public enum EScreenVariant
	{
	}
}
