/*
 * Trigger that reports itself executable after its configured event fires on the run's event bus.
 * The listener is added on activation, the flag stays set from then on, and Dispose removes the
 * listener.
 */
using System.Collections;
using Modules.Map.Triggers;
using UnityEngine;
using Util;

namespace Modules.GameLoop.Triggers
{
  public class EventListenerTrigger : BaseTrigger
  {
    [SerializeField] private EventId eventId;

    private bool execute;

    private IGameStatus GameStatus { get; set; }

    public override bool CanExecute(GameStatus gameStatus)
    {
      return execute;
    }

    public override IEnumerator Activate(GameStatus gameStatus)
    {
      GameStatus = gameStatus;
      gameStatus.Events.AddListener(eventId, OnTriggered);
      yield break;
    }

    private void OnTriggered()
    {
      execute = true;
    }

    public override void Dispose()
    {
      // Removal is skipped when the trigger was never activated.
      GameStatus?.Events.RemoveListener(eventId, OnTriggered);
      base.Dispose();
    }
  }
}
