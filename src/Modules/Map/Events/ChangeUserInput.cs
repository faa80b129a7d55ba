/*
 * Map event that applies its input settings to the game status, shows or hides the cinematic bars
 * as those settings ask, and then raises an inputsettingschanged event carrying the settings.
 */
using System.Collections;
using Core.Interface;
using Modules.GameLoop;
using Modules.Inputs;
using UnityEngine;
using Modules.UI;
using Util;

namespace Modules.Map.Events
{
    public class ChangeUserInput : BaseEvent
    {
        [SerializeField] private InputSettings inputSettings;
        
        protected override IEnumerator Execute_Internal(GameStatus gameStatus)
        {
            gameStatus.Input = inputSettings;

            if (inputSettings.ShowCinematicBar)
            {
                GameEngine.Module<IUIModule>()
                    .GetView<CinematicBarsScreenView>(EScreen.CinematicBarsScreenView).ShowBars(400f, 0.6f);
            }
            else
            {
                GameEngine.Module<IUIModule>()
                    .GetView<CinematicBarsScreenView>(EScreen.CinematicBarsScreenView).HideBars(0.6f);
            }
            
            // Raised after Input is assigned, so listeners that read gameStatus.Input see the new
            // settings.
            gameStatus.Events.Trigger(new EventId("inputsettingschanged"), inputSettings);
            yield break;
        }

        public override string ToString()
        {
            return $"ChangeUserInput, inputSettings: {inputSettings.name}";
        }
    }
}
