/*
 * Flying HUD view. On initialization it reads the game status from its view info, initializes the
 * timeline and multiplier bar, and subscribes to multiplier updates. It shows the best-score
 * containers only when a high-score player exists. Each frame it writes the score, the remaining
 * time and the score relative to the high score. It plays the red timer animation at five seconds
 * or less and clears it above five. An update with more tokens than the previous one plays a
 * time-addition animation.
 */
using System;
using System.Collections;
using DG.Tweening;
using Modules.Aircraft;
using Modules.GameLoop;
using Modules.UI;
using Networking;
using Scoring;
using TMPro;
using Util;
using UnityEngine;

public class FlyingHudScreenView : ScreenView, IFlyingHudScreenView {
    [SerializeField] private GameObject[] highScoreContainer;
    [SerializeField] private GameObject medalIcon;
    [SerializeField] private TextMeshProUGUI highScoreNameLabel;
    [SerializeField] private TextMeshProUGUI playerNameLabel;
    [SerializeField] private TextMeshProUGUI scoreText;
    [SerializeField] private TextMeshProUGUI highScoreText;
    [SerializeField] private TextMeshProUGUI timeText;
    [SerializeField] private Animator timeAnim;
    [SerializeField] private FlyingHudAircraftTimeline timeline;
    [SerializeField] private FlyingHudMultiplierBar multiplierBar;

    private IGameStatus GameStatus { get; set; }
    private bool timeLimit;
    private Action<object> onMultiplierUpdate;

    private ScoringSystem.MultiplierData lastData = new ScoringSystem.MultiplierData(0, 0);

    protected override IEnumerator Initialize_Internal() {
        var viewInfo = ViewInfo as IFlyingHudScreenViewInfo;
        GameStatus = viewInfo.GameStatus;

        timeline.Init(GameStatus);
        multiplierBar.Init(GameStatus);

        // The delegate is kept in a field so that OnDestroy removes the same instance.
        onMultiplierUpdate = (data) => MultiplierChange((ScoringSystem.MultiplierData) data);
        GameStatus.Events.AddListener(new EventId("multiplierUpdate"), onMultiplierUpdate);

        var hasBestScore = GameStatus.Scoring.HighScorePlayer != Player.None;
        foreach (var container in highScoreContainer) {
            container.SetActive(hasBestScore);
        }

        highScoreNameLabel.text = "Best Score";
        playerNameLabel.text = "Current Run";
        medalIcon.SetActive(false);

        yield return null;
    }

    private void OnDestroy() {
        GameStatus.Events.RemoveListener(new EventId("multiplierUpdate"), onMultiplierUpdate);
    }

    protected override void Update_Internal() {
        // Rounds up to the next thousandth, e.g. 4.9912 becomes 4.992, which displays as 5.0.
        var time = Mathf.Ceil(GameStatus.TimeManager.RemainingTime / 0.001f) * 0.001f;

        scoreText.text = GameStatus.Scoring.RealTimeScore.ToString("0");
        timeText.text = time.ToString("0.0");
        highScoreText.text = GameStatus.Scoring.GetHighScoreRelative().ToString("0");

        if (!timeLimit && time <= 5) {
            timeLimit = true;
            if (timeAnim)
                timeAnim.Play("ANIM-Timer-Red");
        } else if (timeLimit && time > 5) {
            timeLimit = false;
            if (timeAnim)
                timeAnim.Play("Empty");
        }
    }

    private void MultiplierChange(ScoringSystem.MultiplierData data) {
        if (data.TokenCollected > lastData.TokenCollected) {
            // Clearing timeLimit lets the next Update replay the red animation if five seconds or
            // less still remain.
            timeLimit = false;
            if(timeAnim)
                timeAnim.Play("ANIM-Timer-Addition");
        }
        lastData = data;
    }
}
