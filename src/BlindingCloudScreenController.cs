/*
 * Screen controller that casts its view to IBlindingCloudScreenView during initialization and
 * stops early if the cast fails; back input does nothing.
 */
using System.Collections;
using Core.Interface;
using Modules.UI;
using UnityEngine;
using UnityEngine.UI;

public class BlindingCloudScreenController : ScreenController, IBlindingCloudScreenController {
    private IBlindingCloudScreenView screen;

    protected override IEnumerator Initialize_Internal() {
        screen = view as IBlindingCloudScreenView;
        if (screen == null)
            yield break;
    }

    protected override void OnBack() { }
}
