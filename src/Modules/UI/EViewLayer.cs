namespace Modules.UI
{
	/// <summary>
	/// Canvas layers from bottom to top: a layer's value times 1000 is its sorting band, and its
	/// name is the sorting layer and the name of its parent object.
	/// </summary>
	public enum EViewLayer
	{
		Main,
		Auxiliary,
		Prompt,
		Modal,
	}
}
