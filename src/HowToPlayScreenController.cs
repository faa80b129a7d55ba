/*
 * Controls the how-to-play screen. After initialization it logs a page view and subscribes to the
 * view's start and close events. Starting switches input, starts the chosen game-loop sequence and
 * closes the screen. Closing unsubscribes and runs an exit coroutine. When the view asks to start
 * the game on close, that coroutine shows a transition screen, waits for it and closes the title
 * screen, then closes itself.
 */
using System.Collections;
using Core.DataTypes.Id;
using Core.Interface;
using Modules.Analytics;
using Modules.GameLoop;
using Modules.Inputs;
using Modules.UI;
using Screens;
using UnityEngine;

public class HowToPlayScreenController : ScreenController, IHowToPlayScreenController {
    private IHowToPlayScreenView screen;

    protected override IEnumerator Initialize_Internal() {
        screen = view as IHowToPlayScreenView;
        if (screen == null)
            yield break;

        GameEngine.Module<IAnalyticsModule>().TrackEvent(new AnalyticPageViewEvent("PV_How_To_Play_Screen"));

        screen.StartGameClick += ScreenOnStartGameClick;
        screen.Close += CloseScreen;
    }

    private void ScreenOnStartGameClick(InputId inputId, string sequence) {
        GameEngine.Module<IAnalyticsModule>().TrackEvent(new AnalyticsBriefingContinueEvent());
        GameEngine.Module<IInputModule>()
                  .ChangeInput(inputId);
        GameEngine.Module<IGameLoopModule>().StartSequence(sequence);
        CloseScreen();
    }

    private void CloseScreen() {
        // Unsubscribing first stops a later start or close event from the view from running the
        // exit sequence again.
        screen.StartGameClick -= ScreenOnStartGameClick;
        screen.Close -= CloseScreen;

        StartCoroutine(ExecuteExitSequence());
    }

    private IEnumerator ExecuteExitSequence() {
        if (screen.StartGameOnCloseScreen)
            yield return uiModule.ShowViewAsync(EScreen.SceneTransitionScreenView, EViewLayer.Prompt);

        while (uiModule.IsTransitioning(EScreen.SceneTransitionScreenView)) {
            yield return null;
        }
        
        if (screen.StartGameOnCloseScreen && uiModule.IsViewLoaded(EScreen.TitleScreenView)) {
            uiModule.CloseView(EScreen.TitleScreenView, new CloseViewParameters(false, false, true, "Outro"));
        }

        CloseSelf();
    }

    protected override void OnBack() { }
}
