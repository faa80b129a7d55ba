/*
 * Screen controller that casts its view to IFlyingHudScreenView and, when the cast succeeds, sends
 * a page-view analytics event; back input does nothing.
 */
using System.Collections;
using Core.Interface;
using Modules.Analytics;
using Modules.UI;
using Screens;
using UnityEngine;

public class FlyingHudScreenController : ScreenController, IFlyingHudScreenController {
    private IFlyingHudScreenView screen;

    protected override IEnumerator Initialize_Internal() {
        screen = view as IFlyingHudScreenView;
        if (screen == null)
            yield break;
        
        GameEngine.Module<IAnalyticsModule>().TrackEvent(new AnalyticPageViewEvent("PV_Flying_Hud_Screen"));
    }

    protected override void OnBack() { }
}
