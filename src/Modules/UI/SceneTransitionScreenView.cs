/*
 * Scene-transition view whose setup only waits one frame.
 */
using System.Collections;

namespace Modules.UI
{
	public class SceneTransitionScreenView : ScreenView, ISceneTransitionScreenView
	{
		protected override IEnumerator Initialize_Internal()
		{
			yield return null;
		}
	}
}
