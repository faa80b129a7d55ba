/*
 * Shows the score multiplier on the HUD. For each multiplierUpdate event, and once at Init with
 * the active multiplier, it sets the text and lights some of the dots. It also tweens the progress
 * fill to the lit fraction and plays the label and full-bar animations.
 */
using System;
using DG.Tweening;
using Modules.GameLoop;
using Scoring;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Util;

[Serializable]
public class FlyingHudMultiplierBar : MonoBehaviour {
    [SerializeField] private FlyingHudFillBar[] multiplierDots = new FlyingHudFillBar[0];

    [SerializeField] private Animator fullMultiplierBarAnim;
    [SerializeField] private Animator multiplierLabelAnim;

    [SerializeField] private Image multiplierProgress;
    [SerializeField] private TextMeshProUGUI multiplierText;

    private IGameStatus gameStatus;
    private bool missed = false;
    
    private Coroutine updater;
    private int lastMultiplier;

    private void OnDestroy() {
        gameStatus.Events.RemoveListener(new EventId("multiplierUpdate"), MultiplierChange);
    }

    public void Init(IGameStatus status) {
        multiplierText.text = $"{1}";

        gameStatus = status;
        gameStatus.Events.AddListener(new EventId("multiplierUpdate"), MultiplierChange);
        MultiplierChange(gameStatus.Scoring.ActiveMultiplier);
    }

    private void MultiplierChange(object data) => MultiplierChange((ScoringSystem.MultiplierData) data);

    private void MultiplierChange(ScoringSystem.MultiplierData data) {
        multiplierText.text = data.Multiplier.ToString();

        // At multiplier 4 every dot is lit. Otherwise the token count wraps around the dot count,
        // e.g. 7 tokens with 3 dots lights 1.
        var multiplierDot = data.Multiplier == 4
                                ? multiplierDots.Length
                                : data.TokenCollected %
                                  multiplierDots.Length;
        for (var i = 0; i < multiplierDots.Length; i++) {
            multiplierDots[i].Toggle(i < multiplierDot);
        }

        // Example: 1 of 3 dots lit tweens the fill to about 0.33 over half a second.
        var barAmount = (float) multiplierDot / (float) multiplierDots.Length;
        multiplierProgress.DOFillAmount(barAmount, 0.5f);

        multiplierLabelAnim.SetBool("Show", data.Multiplier >= 2);

        if (data.Multiplier > lastMultiplier) multiplierLabelAnim.SetTrigger("Upgrade");

        // lastMultiplier starts at 0, so the full-bar animation plays only on the update that
        // first reaches 4.
        if (data.Multiplier == 4 && lastMultiplier != 4)
            fullMultiplierBarAnim.Play("ANIM-MultiplierCounter-FullBar-Appear");

        lastMultiplier = data.Multiplier;
    }
}
