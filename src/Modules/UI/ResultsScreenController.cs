/*
 * Controller for the results screen. It binds its view as IResultsScreenView and logs a results
 * page-view event only when that cast succeeds; back presses are ignored.
 */
using System.Collections;
using Core;
using Core.Interface;
using Modules.Analytics;

namespace Modules.UI
{
	public class ResultsScreenController : ScreenController, IResultsScreenController
	{
		private IResultsScreenView screen;

		protected override IEnumerator Initialize_Internal()
		{
			screen = view as IResultsScreenView;

			if (screen == null)
			{
				yield break;
			}
			
			GameEngine.Module<IAnalyticsModule>().TrackEvent(new AnalyticPageViewEvent("PV_Results_Screen"));
		}

		protected override void OnBack()
		{
			// Don't do anything, Don't go back
		}
	}
}
