/*
 * Mutable state for a single run, created by the game loop instance and passed to sequences,
 * events, the camera and the scoring, time and visibility systems, which read and write its fields
 * directly. The Total values track progress over the whole run, and the Map values track the
 * current map. Dispose releases the event bus and the visibility system and destroys the
 * instantiated scoring, time and ambiance objects.
 */
using System;
using UnityEngine;
using Modules.Inputs;
using Modules.Map;
using Scoring;
using TimeManagement;
using Modules.Ambiance;
using Modules.Cameras;
using Modules.Aircraft;
using Util;
using Players;
using Visibility;
using Modules.Aircraft.Controllers;

namespace Modules.GameLoop
{
  public class GameStatus : IGameStatus
  {
    public delegate void ChangeAircraftControllerEvent(Type controllerType);
    public ChangeAircraftControllerEvent ChangeAircraftController { get; set; }

    private int overrideSequenceIndex;
    private BaseAircraftController aircraftController;

    public BaseSequence ActiveSequence { get; set; }

    /// <summary>
    /// If TotalMaxDistance is 0, the float division yields infinity or NaN rather than throwing.
    /// </summary>
    public float TotalPercent => TotalDistance / TotalMaxDistance;
    public float TotalDistance { get; set; }
    public float TotalMaxDistance { get; set; }

    public float MapPercent { get; set; }
    public float MapDistance { get; set; }

    public long GameStartTime { get; set; }
    public EMapState MapState { get; set; }
    public IMapInstance ActiveMap { get; set; }
    public InputSettings Input { get; set; }
    public IAircraft Aircraft { get; set; }
    public IAircraftParameters AircraftParameters { get; set; }
    public float[] GameSections { get; set; }
    public bool ReachedSpace { get; set; }
    public BaseAircraftController AircraftController
    {
      get => aircraftController;
      // Each assignment notifies subscribers with the new controller's runtime type.
      set
      {
        aircraftController = value;
        ChangeAircraftController?.Invoke(aircraftController.GetType());
      }
    }
    public InputDelegate ReadInputs { get; set; }
    public Vector3 MapSize { get; set; }
    public IGameCamera Camera { get; set; }
    public BaseAmbiance Ambiance { get; set; }
    public ScoringSystem Scoring { get; set; }
    public TimeManager TimeManager { get; set; }
    public VisibilitySystem Visibility { get; set; }
    public Vector3 MapDirection { get; set; }
    public Vector3 SpawnPoint { get; set; }
    public GamePlayer ActivePlayer { get; set; }
    public GlobalEvent Events { get; set; }

    public bool IsInTransition { get; set; }
    public bool IsGameCanceled { get; set; }

    public void SetMapState(EMapState state)
    {
      MapState = state;
    }

    public void Dispose()
    {
      Events.Dispose();
      Visibility.Dispose();

      Input = null;
      ActiveMap = null;
      Aircraft = null;
      AircraftParameters = null;
      AircraftController = null;
      ReadInputs = null;
      GameObject.Destroy(Ambiance);
      GameObject.Destroy(Scoring);
      GameObject.Destroy(TimeManager);
      Ambiance = null;
    }


    public Rect CorridorBounds()
    {
      return CorridorBounds(MapDistance);
    }

    public Rect CorridorBounds(float distance)
    {
      // Example: SpawnPoint at the origin and MapDirection (0,0,1) give dir (0,0,-1). The offset
      // (0,0,distance) loses z when it becomes a Vector2, so with MapSize (20,10,500) the rect
      // spans x -10 to 10 and y -5 to 5. The ray is drawn only in the editor's scene view.
      var dir = SpawnPoint - MapDirection;
      Debug.DrawRay(SpawnPoint, -dir.normalized * distance, Color.green);
      return new Rect(-dir.normalized * distance - (MapSize * 0.5f), MapSize);
    }
  }
}
