/*
 * Controller for the scene-transition screen that only keeps its view as
 * ISceneTransitionScreenView and ignores back presses.
 */
using System.Collections;
using Core.Interface;

namespace Modules.UI
{
	public class SceneTransitionScreenController : ScreenController, ISceneTransitionScreenController
	{
		private ISceneTransitionScreenView screen;

		protected override IEnumerator Initialize_Internal()
		{
			screen = view as ISceneTransitionScreenView;

			yield break;
		}

		protected override void OnBack()
		{
			// Don't do anything, Don't go back
		}
	}
}
