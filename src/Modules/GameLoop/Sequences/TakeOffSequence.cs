/*
 * Runs the take-off map. It preloads the map, then activates it with the aircraft at a fixed spawn
 * point and a map length of 10000 on z. It then runs the events on every tick until the map state
 * becomes Complete or the sequence is unloaded.
 */
using System.Collections;
using Core.DataTypes.Id;
using Modules.Map;
using UnityEngine;

namespace Modules.GameLoop.Sequences
{
    [CreateAssetMenu(fileName = "TakeOffSequence")]
    public class TakeOffSequence : BaseSequence
    {
        [SerializeField]
        private MapId mapId;

        [SerializeField]
        private Vector3 spawnPoint;
        
        private IMapInstance mapInstance;

        private IMapModule mapModule;

        private bool isUpdating;

        protected override IEnumerator InitInternal()
        {
            this.mapModule = GameEngine.Module<IMapModule>();
            yield break;
        }

        protected override IEnumerator PreloadInternal()
        {
            yield return this.mapModule.PreloadMaps(this.mapId);
            this.mapInstance = this.mapModule.GetMap(mapId);
        }

        protected override IEnumerator UnloadInternal()
        {
            this.isUpdating = false;
            // The map is deactivated before its scene is unloaded, and the unload is awaited.
            this.mapInstance.Deactivate();
            
            yield return this.mapModule.UnloadMap(this.mapId);
        }
        
        protected override IEnumerator ActivateInternal()
        {
            this.mapInstance.Activate();
            this.GameStatus.ActiveMap = this.mapInstance;
            this.GameStatus.ActiveMap.Init(this.GameStatus);
            this.GameStatus.MapState = EMapState.Setup;
            // Only z is set on the map size; x and y stay zero.
            this.GameStatus.MapSize = new Vector3(0, 0, 10000);
            this.GameStatus.Aircraft.MoveTo(this.spawnPoint);
            yield return ExecuteEvents(this.Events, this.GameStatus);
        }
        
        protected override IEnumerator ExecuteInternal()
        {
            this.isUpdating = true;
            yield return Tick();
        }
        
        private IEnumerator Tick()
        {
            // The events run before the Complete check, so the tick that completes the map still
            // finishes its events.
            while (this.isUpdating)
            {
                yield return ExecuteEvents(this.Events, this.GameStatus);

                if (this.GameStatus.MapState == EMapState.Complete)
                    break;
            }
        }
    }
}
