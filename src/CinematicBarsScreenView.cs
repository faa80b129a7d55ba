/*
 * Shows and hides cinematic bars through a CinematicBars component, scaling the requested bar size
 * by the display's aspect ratio.
 */
using System.Collections;
using DG.Tweening;
using Modules.UI;
using UnityEngine;

public class CinematicBarsScreenView : ScreenView, ICinematicBarsScreenView {
    [SerializeField] private CinematicBars cinematicBars;

    protected override IEnumerator Initialize_Internal() {
        yield return null;
    }
    
    public void ShowBars(float targetSize, float time) {
        // Height over width, e.g. 1080/1920 = 0.5625, so a target size of 0.2 becomes 0.1125.
        var aRatio = (float)Screen.currentResolution.height / (float)Screen.currentResolution.width;
        cinematicBars.Show(targetSize * aRatio, time);
    }
    
    public void HideBars(float time) {
        cinematicBars.Hide(time);
    }
}
