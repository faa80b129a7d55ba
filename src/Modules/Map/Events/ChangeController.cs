/*
 * Map event that replaces the aircraft controller. It instantiates the configured controller,
 * initializes it and waits for its async setup before destroying the old controller and installing
 * the new one, so the old controller stays in place until the new one is ready.
 */
using System.Collections;
using Modules.Aircraft.Controllers;
using Modules.GameLoop;
using UnityEngine;

namespace Modules.Map.Events
{
    public class ChangeController : BaseEvent
    {
        [SerializeField] private BaseAircraftController controller;
        
        protected override IEnumerator Execute_Internal(GameStatus gameStatus)
        {
            var aircraftController = Object.Instantiate(controller);
            aircraftController.Init(gameStatus);
            
            yield return aircraftController.InitAsync();

            if (gameStatus.AircraftController)
            {
                Destroy(gameStatus.AircraftController);
            }
            
            gameStatus.AircraftController = aircraftController;
        }
    }
}
