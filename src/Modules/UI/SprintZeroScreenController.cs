/*
 * Controller for this screen that only keeps its view as ISprintZeroScreenView and ignores back
 * presses.
 */
using System.Collections;
using Core.Interface;

namespace Modules.UI
{
	public class SprintZeroScreenController : ScreenController, ISprintZeroScreenController
	{
		private ISprintZeroScreenView screen;

		protected override IEnumerator Initialize_Internal()
		{
			screen = view as ISprintZeroScreenView;
			
			yield break;
		}

		protected override void OnBack()
		{
			// Don't do anything, Don't go back
		}
	}
}
