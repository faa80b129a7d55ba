/*
 * Controller for the landing screen. It binds its view as ILandingScreenView and logs a landing
 * page-view event only when that cast succeeds; back presses are ignored.
 */
using System.Collections;
using Core;
using Core.Interface;
using Modules.Analytics;

namespace Modules.UI
{
	public class LandingScreenController : ScreenController, ILandingScreenController
	{
		private ILandingScreenView screen;

		protected override IEnumerator Initialize_Internal()
		{
			screen = view as ILandingScreenView;

			if (screen == null)
			{
				yield break;
			}
			
			GameEngine.Module<IAnalyticsModule>().TrackEvent(new AnalyticPageViewEvent("PV_Landing_Screen"));
		}

		protected override void OnBack()
		{
			// Don't do anything, Don't go back
		}
	}
}
