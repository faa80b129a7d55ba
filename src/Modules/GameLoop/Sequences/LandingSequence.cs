/*
 * Runs the landing map. It preloads and activates the configured map and places the aircraft at a
 * spawn point derived from the map size and direction. It then runs the events on every tick while
 * tracking the distance flown. On the first tick where the aircraft is at or below the trigger
 * height, it scores the landing, swaps in the tarmac controller and sets the map to Complete. The
 * tick loop then fires the end event and stops.
 */
using System.Collections;
using Core.DataTypes.Id;
using Core.Interface;
using Modules.Aircraft;
using Modules.Aircraft.Controllers;
using Modules.Map;
using Modules.Sound;
using Modules.UI;
using UnityEngine;
using UnityEngine.Events;
using Util;
using Object = UnityEngine.Object;

namespace Modules.GameLoop.Sequences
{
    [CreateAssetMenu(fileName = "GameSequence")]
    public class LandingSequence : BaseSequence
    {
        [SerializeField]
        private EventId endEvent;

        [SerializeField]
        private MapId mapId;

        private IMapModule mapModule;

        private bool isUpdating;

        private IMapInstance mapInstance;

        [SerializeField]
        private Vector3 size;

        [SerializeField]
        private Vector3 direction;

        /// <summary>
        /// Computed in ActivateInternal from direction and size; the tracked distance is measured
        /// from its z value.
        /// </summary>
        private Vector3 spawnPoint;
        
        [SerializeField]
        private float landingTriggerHeight;
        
        [SerializeField]
        private BaseAircraftController tarmacController;
        
        /// <summary>
        /// Guards ExecuteLanding so it runs at most once, even if the aircraft stays low on later
        /// ticks.
        /// </summary>
        private bool landed;

        [SerializeField]
        private GameObject landingTargetPrefab;
        
        private LandingTarget landingTarget;

        protected override IEnumerator InitInternal()
        {
            this.mapModule = GameEngine.Module<IMapModule>();
            yield break;
        }

        protected override IEnumerator PreloadInternal()
        {
            // The instance can be fetched only after preloading, because GetMap looks it up in the
            // table that PreloadMaps builds.
            yield return this.mapModule.PreloadMaps(this.mapId);
            this.mapInstance = this.mapModule.GetMap(this.mapId);
            this.landingTarget =
                Instantiate(landingTargetPrefab, Vector3.zero, Quaternion.identity).GetComponent<LandingTarget>();
        }

        protected override IEnumerator UnloadInternal()
        {
            // This only stops the tick loop; the map is deactivated and unloaded in OnDestroy
            // instead.
            this.isUpdating = false;
            yield break;
        }

        private void OnDestroy()
        {
            // The null-conditional calls let this run even if the sequence was never initialized
            // or preloaded.
            this.mapInstance?.Deactivate();
            this.mapModule?.UnloadMap(this.mapId);
        }
        
        protected override IEnumerator ActivateInternal()
        {
            this.mapInstance.Activate();
            this.GameStatus.ActiveMap = this.mapInstance;
            this.GameStatus.ActiveMap.Init(this.GameStatus);
            this.GameStatus.MapState = EMapState.Setup;
            this.GameStatus.MapSize = size;
            this.GameStatus.MapDirection = direction;
            // Example: direction (0,0,1) and size.z 500 give a spawn point of (0,0,-500), which
            // lies behind the origin, against the flight direction.
            this.spawnPoint = -direction.normalized * size.z;
            this.GameStatus.SpawnPoint = spawnPoint;
            
            this.GameStatus.Aircraft.MoveTo(spawnPoint);
            this.GameStatus.Aircraft.TriggerEvent("stop_engine_trail");
            yield return ExecuteEvents(this.Events, this.GameStatus);
        }
        
        protected override IEnumerator ExecuteInternal()
        {
            this.GameStatus.MapState = EMapState.Running;
            this.isUpdating = true;
            yield return Tick();
        }

        private IEnumerator Tick()
        {
            while (this.isUpdating)
            {
                // The aircraft's z is capped at size.z before the spawn z is subtracted. With the
                // spawn at -500 and size.z 500, z 100 gives 600 and z 700 gives 1000.
                float distance = Mathf.Min(GameStatus.Aircraft.Position.z, size.z) - spawnPoint.z;
                this.GameStatus.MapDistance = distance;
                
                if(!landed && GameStatus.Aircraft.Position.y <= landingTriggerHeight) {
                    landed = true;
                    ExecuteLanding();
                }
                
                yield return ExecuteEvents(this.Events, this.GameStatus);

                // This check runs after the events, so on the landing tick the events see the
                // Complete state before the end event fires.
                if (this.GameStatus.MapState == EMapState.Complete)
                {
                    this.GameStatus.Events.Trigger(this.endEvent);
                    break;
                }
            }
        }

        private void ExecuteLanding()
        {
            GameEngine.Module<ISoundModule>().PlaySound(new SoundId("wheelscreech") );
            Vector3 landingPosition = GameStatus.Aircraft.Position;
            float landingBonus = landingTarget.GetLandingBonus(landingPosition);
            // Landing types other than Great, Good and Perfect trigger no rating event, but the
            // bonus and the landing event still follow.
            switch (landingTarget.GetLandingType(landingPosition))
            {
                case ELandingType.Great:
                    GameStatus.Events.Trigger(new EventId("greatlanding"));
                    break;
                case ELandingType.Good:
                    GameStatus.Events.Trigger(new EventId("goodlanding"));
                    break;
                case ELandingType.Perfect:
                    GameStatus.Events.Trigger(new EventId("perfectlanding"));
                    break;
            }
            
            GameStatus.Scoring.AddScore("landing", landingBonus);
            GameStatus.Events.Trigger(new EventId("landing"));
            
            if(GameStatus.AircraftController)
                Destroy(GameStatus.AircraftController);
            
            BaseAircraftController aircraftController = Instantiate(tarmacController);
            aircraftController.Init(GameStatus);
            GameStatus.AircraftController = aircraftController;
            
            // Zeroing these clears the direction and spawn point that ActivateInternal stored in
            // the game status for the approach.
            GameStatus.MapDirection = Vector3.zero;
            GameStatus.SpawnPoint = Vector3.zero;
            GameStatus.Aircraft.TriggerAnim(EAircraftAnim.Land);
            this.GameStatus.SetMapState(EMapState.Complete);
        }
    }
}
