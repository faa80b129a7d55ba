/*
 * Gives read-only access to one session's objects and map geometry. SetMapState is its only member
 * that changes anything.
 */
using Modules.Aircraft;
using Modules.Cameras;
using Modules.Inputs;
using Modules.Map;
using Players;
using Scoring;
using TimeManagement;
using UnityEngine;
using Util;

namespace Modules.GameLoop
{
  /// <summary>
  /// Read view of one session's state for views, controllers and systems.
  /// </summary>
  public interface IGameStatus
  {
    GamePlayer ActivePlayer { get; }
    IAircraft Aircraft { get; }
    IAircraftParameters AircraftParameters { get; }
    IGameCamera Camera { get; }
    GlobalEvent Events { get; }
    InputDelegate ReadInputs { get; }
    ScoringSystem Scoring { get; }
    TimeManager TimeManager { get; }

    /// <summary>
    /// SpawnerGenerator spawns only while this is Running and clears its timers once it is
    /// Complete.
    /// </summary>
    EMapState MapState { get; }
    Vector3 MapSize { get; }
    float MapPercent { get; }
    float TotalDistance { get; }
    float[] GameSections { get; }

    Rect CorridorBounds();
    /// <summary>
    /// SpawnerGenerator calls this at each timer's z and uses x and y as the corner of the area it
    /// picks from.
    /// </summary>
    Rect CorridorBounds(float distance);
    void SetMapState(EMapState state);
  }
}
