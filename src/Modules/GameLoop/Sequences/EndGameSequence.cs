/*
 * Runs the end of a game, from landing to the return to the welcome screen. It listens for the
 * aircraft-stopped event, runs the sequence's events, and waits for final scoring and for the
 * aircraft to stop. It then fades through a transition screen into the results setup, with a new
 * aircraft controller and camera. It shows the score breakdown, reports completion to analytics,
 * and waits for Replay or Quit before fading out and going back to the welcome screen with that
 * choice.
 */
using System.Collections;
using Torrotor.Unity.Cinemachine;
using Core.DataTypes.Id;
using Core.Interface;
using DG.Tweening;
using Modules.Analytics;
using Modules.Cameras;
using Modules.Map;
using Modules.Sound;
using Modules.UI;
using UnityEngine;
using UnityEngine.Events;
using Util;
using Object = UnityEngine.Object;

namespace Modules.GameLoop.Sequences
{
    [CreateAssetMenu(fileName = "EndGameSequence")]   
    public class EndGameSequence : BaseSequence
    {
        [SerializeField]
        private CameraController camera;

        [SerializeField]
        private Aircraft.Controllers.BaseAircraftController resultScreenAircraftController;


        /// <summary>
        /// Set only by the Replay handler and passed to GoToWelcomeScreen; it is reset to false
        /// each time the results screen is set up.
        /// </summary>
        private bool isReplay;
        
        /// <summary>
        /// Only OnAircraftStopped sets this flag; ExecuteInternal waits on it before any results
        /// are shown.
        /// </summary>
        private bool aircraftStopped = false;
        
        protected override IEnumerator ExecuteInternal()
        {
            #region Setup Aircraft
            
            // The listener is registered before the events run, so a stop raised while they
            // execute is still caught.
            GameStatus.Events.AddListener(new EventId("landingstopmoving"), OnAircraftStopped);
            
            yield return ExecuteEvents(Events, GameStatus);
            
            #endregion
            
            yield return GameStatus.Scoring.GameHasEnded();
            
            while(!aircraftStopped)
                yield return null;
            
            // A canceled game ends the sequence here, without showing results or leaving the
            // scene.
            if(GameStatus.IsGameCanceled)
                yield break;

            #region Show Results Screen Transition

            IUIModule uiModule = GameEngine.Module<IUIModule>();
            
            yield return uiModule.ShowViewAsync(EScreen.SceneTransitionScreenView, EViewLayer.Prompt);
            
            // Waits until the transition screen has finished animating in, so the aircraft and
            // camera swap below happens behind it.
            while (uiModule.IsTransitioning(EScreen.SceneTransitionScreenView))
                yield return null;

            #endregion

            #region Results Screen Setup
            
            // The old controller is destroyed before the results-screen controller is created and
            // stored, so only one controller stays in the game status.
            if(GameStatus.AircraftController)
                Destroy(GameStatus.AircraftController);
            
            Aircraft.Controllers.BaseAircraftController aircraftController = Object.Instantiate(resultScreenAircraftController);
            aircraftController.Init(GameStatus);
            GameStatus.AircraftController = aircraftController;
            
            GameStatus.Camera.ChangeCamera(camera);
            GameStatus.Camera.Transition(ECameraTransition.ResultScreenPan);

            uiModule.CloseView(EScreen.SceneTransitionScreenView);

            #endregion

            #region Show Results Screen

            // Each part of the breakdown is read by its score key; the call with no keys supplies
            // the value shown and tracked as the total.
            int timeScore = GameStatus.Scoring.GetScore("time");
            int distanceCollectiblesScore = GameStatus.Scoring.GetScore("distance", "collectible");
            int takeoffBonusScore = GameStatus.Scoring.GetScore("takeoff");
            int landingBonusScore = GameStatus.Scoring.GetScore("landing");
            int totalScore = GameStatus.Scoring.GetScore();
            
            ResultsScreenViewInfo resultsScreenViewInfo = new ResultsScreenViewInfo(
                    (int)GameStatus.TimeManager.RemainingTime,
                    distanceCollectiblesScore,
                    GameStatus.Scoring.GetHighScore(),
                    GameStatus.Scoring.LeaderBoardPosition,
                    timeScore,
                    takeoffBonusScore,
                    landingBonusScore,
                    totalScore);
            
            // Cancellation is checked again because it may have happened during the transition
            // waits above.
            if (GameStatus.IsGameCanceled)
                yield break;
            
            yield return uiModule.ShowViewAsync(EScreen.ResultsScreenView, EViewLayer.Prompt, null, resultsScreenViewInfo);
            
            // The play duration is the current epoch time minus the game's recorded start time.
            GameEngine.Module<IAnalyticsModule>()
                .TrackEvent(new AnalyticsGameCompletedEvent(totalScore, takeoffBonusScore, landingBonusScore,
                    GameStatus.TimeManager.RemainingTime,
                    TimeUtil.Epoch - GameStatus.GameStartTime,
                    GameStatus.AircraftParameters.AircraftName));

            bool isCompleted = false;
            this.isReplay = false;
            
            ResultsScreenView resultsScreenView = uiModule.GetView<ResultsScreenView>(EScreen.ResultsScreenView);
            // The handlers are attached after the view has been shown. Replay also marks the
            // choice as a replay, while Quit only ends the wait.
            resultsScreenView.Replay += () =>
            {
                isCompleted = true;
                isReplay = true;
            };
            resultsScreenView.Quit += () => isCompleted = true;
            
            while (!isCompleted)
                yield return null;
            
            if (this.isReplay)
                GameEngine.Module<IAnalyticsModule>().TrackEvent(new AnalyticsReplayEvent());
            else
                GameEngine.Module<IAnalyticsModule>().TrackEvent(new AnalyticsUnboardEvent());
            
            uiModule.CloseView(EScreen.ResultsScreenView);

            #endregion

            #region Back To Menu
            
            yield return uiModule.ShowViewAsync(EScreen.SceneTransitionScreenView, EViewLayer.Prompt);
            
            while (uiModule.IsTransitioning(EScreen.SceneTransitionScreenView))
                yield return null;

            // Both sound groups are stopped while the transition screen covers the scene, just
            // before the welcome screen is requested.
            GameEngine.Module<ISoundModule>().StopSoundGroup(new SoundId("fireworks"));
            GameEngine.Module<ISoundModule>().StopSoundGroup(new SoundId("enddayloop"));
            GameEngine.Module<IGameLoopModule>().GoToWelcomeScreen(this.isReplay);

            #endregion
        }

        /// <summary>
        /// The method unsubscribes itself, so each registration sets the flag once, and setting the
        /// flag releases the wait in ExecuteInternal.
        /// </summary>
        private void OnAircraftStopped()
        {
            GameStatus.Events.RemoveListener(new EventId("landingstopmoving"), OnAircraftStopped);
            this.aircraftStopped = true;
        }
    }
}
