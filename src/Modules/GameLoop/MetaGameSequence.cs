/*
 * Runs a whole game as a set of transitions between sequences. Begin creates per-run copies of the
 * scoring, time and visibility systems, initializes every sequence with a running index and
 * records the section boundaries. It then registers each transition under its event name on the
 * run's event bus and plays the setup-to-takeoff transition. Each transition is cloned every time
 * it runs and executes on the engine's coroutine runner, because a ScriptableObject cannot start
 * coroutines itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core.DataTypes.Id;
using Networking;
using Scoring;
using TimeManagement;
using UnityEngine;
using UnityEngine.Networking;
using Util;
using Visibility;

namespace Modules.GameLoop
{
  public class MetaGameSequence : ScriptableObject
  {
    [Serializable]
    private class TransitionEvent
    {
      public string eventName;
      public Transitions.Transition transition;

      public TransitionEvent Clone()
      {
        return new TransitionEvent
        {
          eventName = eventName,
          transition = transition.Clone()
        };
      }
    }

    [SerializeField] private TransitionEvent[] transitions;
    [SerializeField] private Transitions.Transition setupToTakeOff;

    [SerializeField] private ScoringSystem scoringSystem;
    [SerializeField] private TimeManager timeManager;
    [SerializeField] private VisibilitySystem visibilitySystem;

    private GameStatus gameStatus;
    private INetworkModule networkModule;
    /// <summary>
    /// Sums Distance over every sequence of every transition; sequences that keep the base value
    /// add 0.
    /// </summary>
    public float Distance => transitions.SelectMany(transitionEvent => transitionEvent.transition.Sequences).Sum(sequence => sequence.Distance);

    public IEnumerator Begin(GameStatus status)
    {
      gameStatus = status;
      gameStatus.TotalMaxDistance = Distance;

      gameStatus.Scoring = Instantiate(scoringSystem);
      yield return gameStatus.Scoring.Init(status);

      gameStatus.TimeManager = Instantiate(timeManager);
      gameStatus.TimeManager.Init(status);

      gameStatus.Visibility = Instantiate(visibilitySystem);
      yield return gameStatus.Visibility.Init(status);

      var gameSections = new List<float>();

      var sequences = transitions.SelectMany(transitionEvent => transitionEvent.transition.Sequences).ToArray();
      // The index i counts across all transitions in order, and it is the value each sequence
      // reports through Completed.
      for (var i = 0; i < sequences.Length; i++)
      {
        gameSections.AddRange(sequences[i].GetChangeAircraftDistances);
        yield return sequences[i].Init(i, gameStatus);
      }

      // The total distance closes the list: change-aircraft distances [300] and a total of 2000
      // give sections [300, 2000].
      gameSections.Add(gameStatus.TotalMaxDistance);
      gameStatus.GameSections = gameSections.ToArray();

      foreach (TransitionEvent transitionEvent in transitions)
      {
        // foreach gives each lambda its own transitionEvent, so each name starts its own
        // transition, and a name raised twice starts two runs of it.
        gameStatus.Events.AddListener(new EventId(transitionEvent.eventName), () =>
        {
          StartCoroutine(ExecuteTransition(transitionEvent.transition));
        });
      }
      yield return ExecuteTransition(setupToTakeOff);
    }

    private IEnumerator ExecuteTransition(Transitions.Transition transition)
    {
      yield return transition.Clone().Execute(gameStatus);
    }

    private new Coroutine StartCoroutine(IEnumerator enumerator)
    {
      return GameEngine.CoroutineRunner.Invoke(enumerator);
    }

    public MetaGameSequence Clone()
    {
      MetaGameSequence clone = Instantiate(this);
      // The copy gets cloned transitions in place of the references that Instantiate copied.
      clone.transitions = transitions.Select(transitionEvent => transitionEvent.Clone()).ToArray();
      clone.setupToTakeOff = setupToTakeOff.Clone();
      return clone;
    }

    public void Dispose()
    {
      setupToTakeOff.Dispose();
      foreach (var transitionEvent in transitions)
      {
        transitionEvent.transition.Dispose();
      }
      Destroy(this);
    }
  }
}
