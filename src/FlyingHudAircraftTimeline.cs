/*
 * Fills a HUD timeline bar from the game's total distance. Each frame a coroutine computes
 * progress through the current distance section and maps it into the matching segment's
 * start-to-end range. When a section's end is passed, it advances the milestone, pulses that
 * milestone's animator and shows the aircraft name and year. Init starts the loop, and OnDestroy
 * stops it.
 */
using System;
using System.Collections;
using Modules.Aircraft;
using Modules.GameLoop;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class FlyingHudAircraftTimeline : MonoBehaviour {
    [SerializeField] private Image flightProgress;
    [SerializeField] private TextMeshProUGUI aircraftName;
    [SerializeField] private TextMeshProUGUI aircraftYear;

    [SerializeField] private Animator[] milestones = new Animator[0];
    [SerializeField] private TimelineSegment[] segments = new TimelineSegment[0];

    private IGameStatus gameStatus;
    private IAircraft aircraft;
    private int currentMilestone = 0;
    private float segmentProgress = 0;
    private float distanceAdjustment;
    private TimelineSegment currentSegment;

    private float[] distances = new float[0];
    private Animator aircraftNameAnimator;

    private Coroutine updater;

    private void OnDestroy() {
        if(updater != null)
            StopCoroutine(updater);
    }

    public void Init(IGameStatus status) {
        gameStatus = status;

        distances = gameStatus.GameSections;
        // The segment index runs one ahead of the milestone index. With N distance sections,
        // milestones needs N + 1 entries and segments needs N + 2.
        currentSegment = segments[currentMilestone + 1];

        aircraftNameAnimator = aircraftName.GetComponentInParent<Animator>();

        updater = StartCoroutine(Updater());
        
        milestones[currentMilestone].SetTrigger("Pulse");
    }

    private void AircraftChanged() {
        // The passed section's end distance becomes the zero point for the next section.
        distanceAdjustment = distances[currentMilestone];
        currentMilestone++;
        currentSegment = segments[currentMilestone + 1];

        milestones[currentMilestone].SetTrigger("Pulse");
        
        ShowNameAnimation();
    }

    private IEnumerator Updater() {
        while (true) {
            var distance = gameStatus.TotalDistance;
            
            // After every section is passed, progress stays at 1, so the bar rests at the
            // segment's end.
            segmentProgress = 1;
            if (currentMilestone < distances.Length) {
                // Example: adjustment 100, section end 300 and distance 200 give
                // (200-100)/(300-100) = 0.5.
                segmentProgress = (distance - distanceAdjustment) / (distances[currentMilestone] - distanceAdjustment);
                if ((distance - distanceAdjustment) / (distances[currentMilestone] - distanceAdjustment) > 1)
                    AircraftChanged();
            }
            
            flightProgress.fillAmount = currentSegment.start + 
                                        (currentSegment.end - currentSegment.start) * 
                                        segmentProgress;
            
            yield return null;
        }
    }

    private void ShowNameAnimation() {
        aircraftName.text = gameStatus.AircraftParameters.AircraftName;
        aircraftYear.text = gameStatus.AircraftParameters.AircraftYear;
            
        aircraftNameAnimator.SetTrigger("AircraftName");
    }
}
