/*
 * Controller for the title screen that logs a page view and closes itself the first time the view
 * reports a start click.
 */
using System.Collections;
using Core;
using Core.Interface;
using Modules.Analytics;

namespace Modules.UI
{
	public class TitleScreenController : ScreenController, ITitleScreenController
	{
		private ITitleScreenView screen;

		protected override IEnumerator Initialize_Internal()
		{
			screen = view as ITitleScreenView;
			if (screen == null)
			{
				yield break;
			}

			GameEngine.Module<IAnalyticsModule>().TrackEvent(new AnalyticPageViewEvent("PV_Title_Screen"));

			screen.StartGameClick += ScreenOnStartGameClick;
			yield break;
		}

		private void ScreenOnStartGameClick()
		{
			// Unsubscribes before closing, so a second click cannot close the screen again.
			screen.StartGameClick -= ScreenOnStartGameClick;
			CloseSelf(new CloseViewParameters());
		}

		protected override void OnBack()
		{
			// Don't do anything, Don't go back
		}
	}
}
