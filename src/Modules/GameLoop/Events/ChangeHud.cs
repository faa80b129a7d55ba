/*
 * Event that shows the chosen HUD screen on the prompt layer, builds an info object from the game
 * status, and waits until the view has been shown.
 */
using System.Collections;
using Core.Interface;
using Modules.Map.Events;
using Modules.UI;
using UnityEngine;

namespace Modules.GameLoop.Events
{
    public class ChangeHud : BaseEvent
    {       
        [SerializeField]
        private EScreen hud;

        protected override IEnumerator Execute_Internal(GameStatus gameStatus)
        {
            IUIModule uiModule = GameEngine.Module<IUIModule>();
            // Each HUD reads its own info type.
            IScreenViewInfo info = hud == EScreen.TakeOffScreenView ? new TakeOffScreenViewInfo(gameStatus)
                : hud == EScreen.LandingScreenView ? new LandingScreenViewInfo(gameStatus)
                : (IScreenViewInfo)new FlyingHudScreenViewInfo(gameStatus);
            // Null is passed as the third argument, and every screen except the take-off and
            // landing views is given flying HUD info.
            yield return uiModule.ShowViewAsync(this.hud, EViewLayer.Prompt, null, info);
        }
    }
}
