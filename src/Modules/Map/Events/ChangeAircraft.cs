/*
 * Map event that swaps the player's aircraft. Unless time has run out, it looks up the parameters
 * for its aircraft id, stores them in the game status, starts the visual swap and records a
 * milestone-reached analytics event.
 */
using System.Collections;
using Core.DataTypes.Id;
using Modules.Analytics;
using Modules.Aircraft;
using Modules.GameLoop;
using Modules.Map.Triggers;
using UnityEngine;

namespace Modules.Map.Events
{
    public class ChangeAircraft : BaseEvent
    {
        [SerializeField] private AircraftId aircraftId;

        [SerializeField] private Vector3 positionOffset;
        [SerializeField] private EAircraftAnim animation;
        [SerializeField] private bool playEngineLoop;

        protected override IEnumerator Execute_Internal(GameStatus gameStatus)
        {
            
                if (gameStatus.TimeManager.TimeOut)
                {
                    yield break;
                }
            
            var aircraftParameters = GameEngine.Module<IAircraftModule>().GetAircraftParameters(aircraftId);
            
            // The parameters are stored before the analytics call, which reads them back from
            // gameStatus. UpdateVisual only starts a coroutine, so this event completes before the
            // swap does; when a visual already exists, the swap takes at least 1.8 seconds.
            gameStatus.AircraftParameters = aircraftParameters;
            
            // Update Plane Visual
            gameStatus.Aircraft.UpdateVisual(aircraftParameters.Prefab, positionOffset, animation);

            // Track Event
            GameEngine.Module<IAnalyticsModule>().TrackEvent(new AnalyticsMilestoneReachedEvent(gameStatus.AircraftParameters.AircraftYear , gameStatus.AircraftParameters.AircraftName));
        }

        public override string ToString()
        {
            return $"{nameof(ChangeAircraft)}, {nameof(aircraftId)}: {aircraftId}";
        }
        
        public float GetDistanceFromTrigger()
        {
            // Uses an exact type comparison, so a subclass of DistanceTrigger returns 0 like any
            // other trigger.
            if (trigger.GetType() == typeof(DistanceTrigger))
            {
                return (trigger as DistanceTrigger).Distance;
            }

            return 0f;
        }
    }
}
