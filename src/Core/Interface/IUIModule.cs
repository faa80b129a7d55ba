/*
 * Declares the screen API of the UI module. Each call names a screen by its EScreen value and puts
 * it on a layer, which is Main unless given. Info objects and parameter structs are optional.
 */
using Modules.UI;
using UnityEngine;

namespace Core.Interface
{
	/// <summary>
	/// Loads, shows, hides and closes screens on the view layers.
	/// </summary>
	public interface IUIModule : IBaseModule
	{
		void ShowView(EScreen type, EViewLayer layer = EViewLayer.Main, IScreenControllerInfo controllerInfo = null, IScreenViewInfo viewInfo = null, ShowViewParameters specialParameters = new ShowViewParameters());
		/// <summary>
		/// Takes the same arguments as ShowView but returns a Coroutine, so a caller can yield
		/// until the show completes.
		/// </summary>
		Coroutine ShowViewAsync(EScreen type, EViewLayer layer = EViewLayer.Main, IScreenControllerInfo controllerInfo = null, IScreenViewInfo viewInfo = null, ShowViewParameters specialParameters = new ShowViewParameters());
		void PreloadView(EScreen type, EViewLayer layer = EViewLayer.Main, IScreenControllerInfo controllerInfo = null, IScreenViewInfo viewInfo = null, PreloadViewParameters specialParameters = new PreloadViewParameters());
		/// <summary>
		/// Unlike the other calls, RevealView has no default for its parameters struct, so callers
		/// must pass one.
		/// </summary>
		void RevealView(EScreen type, RevealViewParameters specialParameters);
		void CloseView(EScreen type, CloseViewParameters specialParameters = new CloseViewParameters());

		T GetView<T>(EScreen type);
		/// <summary>
		/// The result is nullable, so callers must handle a null layer.
		/// </summary>
		EViewLayer? GetViewLayer(EScreen type);
		bool IsViewLoaded(EScreen type);
		bool IsViewRevealed(EScreen type);
		bool IsTransitioning();
		/// <summary>
		/// Transitions.CloseSceneTransition checks this first and leaves a screen that is still
		/// transitioning alone before it checks IsViewRevealed and calls CloseView.
		/// </summary>
		bool IsTransitioning(EScreen type);

		UEventHandler OnViewOfTypeReveal(EScreen type);
	}
}
