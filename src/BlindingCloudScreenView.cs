/*
 * Fades a cloud image in and out. Start records the image's colour at 0.9 alpha and at zero alpha,
 * then hides the image. ShowCloud fades the cloud in over 0.1 seconds, holds it for the blind
 * time, then fades it out over the transit time.
 */
using System.Collections;
using DG.Tweening;
using Modules.UI;
using UnityEngine;
using UnityEngine.UI;

public class BlindingCloudScreenView : ScreenView, IBlindingCloudScreenView {
    [SerializeField] private RawImage cloud;

    private Color cloudColorStart;
    private Color cloudColorFinal;
    public delegate void CloudClearedEvent();
    public CloudClearedEvent CloudCleared;

    private float blindTime;
    private float transitTime;

    private float time;
    private bool inTransit;

    protected override IEnumerator Initialize_Internal() {
        yield return null;
    }

    private void Start() {
        cloudColorFinal = new Color(cloud.color.r, cloud.color.g, cloud.color.b, 0);
        cloudColorStart = new Color(cloud.color.r, cloud.color.g, cloud.color.b, 0.9f);
        cloud.color     = cloudColorFinal;
    }

    public void ShowCloud(float blind, float transit) {
        blindTime = blind;
        transitTime = transit;
        time = 0.0f;
        inTransit = true;
        StartCoroutine(ShowCloudTransition());
    }

    private IEnumerator ShowCloudTransition() {
        // The fade-in tween is not awaited, so the blind-time wait starts at the same moment.
        cloud.DOColor(cloudColorStart, 0.1f);
        yield return new WaitForSeconds(blindTime);
        cloud.DOColor(cloudColorFinal, transitTime);
    }

    private void Update() {
    }
}
