using System.Collections;
using Modules.UI;

namespace Core.Interface
{
	/// <summary>
	/// Logic half of a screen, added to the view's object when the screen loads.
	/// </summary>
	public interface IScreenController
	{
		EScreen ScreenType { get; set; }

		IEnumerator Init(IScreenView view, IScreenViewInfo viewInfo, IScreenControllerInfo controllerInfo);
		void OnHide();
		void OnHidden();
		void OnLoaded();
		void OnReveal();
		void OnRevealed();
	}
}
