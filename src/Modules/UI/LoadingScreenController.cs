/*
 * Controller for the loading screen that only keeps its view as ILoadingScreenView and ignores
 * back presses.
 */
using System.Collections;
using Core.Interface;

namespace Modules.UI
{
	public class LoadingScreenController : ScreenController, ILoadingScreenController
	{
		private ILoadingScreenView screen;

		protected override IEnumerator Initialize_Internal()
		{
			screen = view as ILoadingScreenView;
			yield break;
		}

		protected override void OnBack()
		{
			// Don't do anything, Don't go back
		}
	}
}
