/*
 * Plays one map. Preload loads the map by id. Activation resets map progress, places the aircraft
 * at the spawn point and runs the events that can execute. Execution then loops, measuring
 * progress along z until the map completes, and finally triggers the configured end event.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core.DataTypes.Id;
using Modules.Map;
using UnityEngine;
using Util;

namespace Modules.GameLoop
{
  public class GameSequence : BaseSequence
  {
    [SerializeField] private EventId endEvent;
    [SerializeField] private MapId mapId;
    [SerializeField] private Vector3 spawnPoint;
    [SerializeField] private Vector3 size;

    private IMapModule mapModule;
    private IMapInstance mapInstance;
    private bool isUpdating;

    public override float Distance => size.z;

    protected override IEnumerator InitInternal()
    {
      mapModule = GameEngine.Module<IMapModule>();
      yield break;
    }

    protected override IEnumerator PreloadInternal()
    {
      yield return mapModule.PreloadMaps(new[] { mapId });

      mapInstance = mapModule.GetMap(mapId);
    }

    protected override IEnumerator UnloadInternal()
    {
      // Clearing the flag ends the Tick loop at its next check.
      isUpdating = false;
      mapInstance.Deactivate();
      yield return mapModule.UnloadMap(mapId);
    }

    protected override IEnumerator ActivateInternal()
    {
      mapInstance.Activate();
      GameStatus.MapDistance = 0;
      GameStatus.MapPercent = 0;
      GameStatus.ActiveMap = mapInstance;
      GameStatus.ActiveMap.Init(GameStatus);
      GameStatus.MapState = EMapState.Setup;
      GameStatus.MapSize = size;

      GameStatus.Aircraft.MoveTo(spawnPoint);
      yield return ExecuteEvents(Events, GameStatus);
    }

    protected override IEnumerator ExecuteInternal()
    {
      GameStatus.MapState = EMapState.Running;

      isUpdating = true;
      yield return Tick();
    }

    private IEnumerator Tick()
    {
      while (isUpdating)
      {
        // Progress is measured along z from the spawn point and capped at size.z. With spawn z
        // 100, size z 1100 and the aircraft at 600, distance is 500 and per is 0.5. Past 1100,
        // distance stays 1000 and per reaches 1, which completes the map.
        float distance = Mathf.Min(GameStatus.Aircraft.Position.z, size.z) - spawnPoint.z;
        float per = distance / (size - spawnPoint).z;

        // Only the change since the last tick is added to TotalDistance, so the total accumulates
        // across maps. MapDistance is reset to 0 on activation, so the first delta counts from the
        // spawn point.
        float deltaMapDistance = distance - GameStatus.MapDistance;
        GameStatus.TotalDistance += deltaMapDistance;
        GameStatus.MapDistance = distance;
        GameStatus.MapPercent = per;

        if (per >= 1)
        {
          GameStatus.MapState = EMapState.Complete;
        }

        // Events run before the completion check, so on the last tick they see the Complete state.
        yield return ExecuteEvents(Events, GameStatus);

        if (GameStatus.MapState == EMapState.Complete)
        {
          GameStatus.Events.Trigger(endEvent);
          break;
        }
      }
    }
  }
}
