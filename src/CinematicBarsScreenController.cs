/*
 * Screen controller that casts its view to ICinematicBarsScreenView during initialization and
 * stops early if the cast fails; back input does nothing.
 */
using System.Collections;
using Core.Interface;
using Modules.UI;
using UnityEngine;

public class CinematicBarsScreenController : ScreenController, ICinematicBarsScreenController {
    private ICinematicBarsScreenView screen;

    protected override IEnumerator Initialize_Internal() {
        screen = view as ICinematicBarsScreenView;
        if (screen == null)
            yield break;
    }

    protected override void OnBack() { }
}
