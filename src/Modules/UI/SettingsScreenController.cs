/*
 * Connects the settings view's buttons to actions. After a successful cast it logs a page view and
 * subscribes to the four view events. Close detaches all of them before closing the screen. The
 * other handlers open the tutorial prompt or log an analytics event and open an external page with
 * Application.OpenURL.
 */
using System.Collections;
using Core;
using Core.Interface;
using Modules.Analytics;
using UnityEngine;

namespace Modules.UI
{
	public class SettingsScreenController : ScreenController, ISettingsScreenController
	{
		private ISettingsScreenView screen;

		protected override IEnumerator Initialize_Internal()
		{
			screen = view as ISettingsScreenView;
			if (screen == null)
			{
				yield break;
			}

			GameEngine.Module<IAnalyticsModule>().TrackEvent(new AnalyticPageViewEvent("PV_Settings_Screen"));

			screen.OnClose += Close;
			screen.OnShowTutorial += ShowTutorial;
			screen.OnShowTOU += ShowTOU;
			screen.OnShowPrivacyPolicy += ShowPrivacyPolicy;
		}

		protected override void OnBack()
		{
			// Don't do anything, Don't go back
		}

		private void Close()
		{
			// Detaches every handler before CloseSelf, so the view holds no callbacks into a
			// closed controller.
			screen.OnClose -= Close;
			screen.OnShowTutorial -= ShowTutorial;
			screen.OnShowTOU -= ShowTOU;
			screen.OnShowPrivacyPolicy -= ShowPrivacyPolicy;
			CloseSelf(new CloseViewParameters());
		}

		private void ShowTutorial()
		{
			// An invalid input, an empty sequence and a false start flag make the prompt close on
			// a key press instead of starting a game.
			HowToPlayScreenViewInfo viewInfo = new HowToPlayScreenViewInfo(Core.DataTypes.Id.InputId.Invalid, "", false);
			IUIModule uiModule = GameEngine.Module<IUIModule>();
			uiModule.ShowView(EScreen.HowToPlayScreen, EViewLayer.Prompt, null, viewInfo);
		}

		private void ShowTOU()
		{
			GameEngine.Module<IAnalyticsModule>().TrackEvent(new AnalyticsSettingsEvent("Terms of Use"));
			Application.OpenURL("https://www.planeco.example/en/toolbar/terms-of-use.html");
		}

		private void ShowPrivacyPolicy()
		{
			GameEngine.Module<IAnalyticsModule>().TrackEvent(new AnalyticsSettingsEvent("Privacy Policy"));
			Application.OpenURL("https://commercial.planeco.example/en/privacy-policy");
		}
	}
}
