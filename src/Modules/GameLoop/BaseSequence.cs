/*
 * Base for one stage of a run: a ScriptableObject that holds a configured event set and drives it
 * through a fixed lifecycle. Init stores the index and the shared GameStatus. Preload and Unload
 * load or release content. Activate makes sure the stage is loaded and then activates its events.
 * Execute activates, runs the stage and raises Completed with the index. Flags let overlapping
 * coroutine calls wait for each other instead of running twice, and subclasses fill in the
 * protected Internal hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Modules.Map.Events;
using UnityEngine;

namespace Modules.GameLoop
{
  public class BaseSequence : ScriptableObject
  {
    [SerializeField] protected Sequences.SequenceEvents events;

    private int sequenceIndex;
    private bool isLoading;
    private bool isUnloading;
    private bool isLoaded;
    private bool isActivated;
    private bool isActivating;
    protected GameStatus GameStatus { get; private set; }

    public event Action<int> Completed;
    protected BaseEvent[] Events => events.Events;

    public virtual float Distance => 0;
    public List<float> GetChangeAircraftDistances
    {
      get
      {
        // The exact type comparison leaves out subclasses of ChangeAircraft. Only distances above
        // zero are kept, so an event returning 0 or less adds no entry.
        var changeAircraftEvents = Events.Where(x => x.GetType() == typeof(ChangeAircraft));
        var result = new List<float>();
        foreach (var changeAircraftEvent in changeAircraftEvents)
        {
          var distanceFromTrigger = (changeAircraftEvent as ChangeAircraft).GetDistanceFromTrigger();
          if (distanceFromTrigger > 0)
          {
            result.Add(distanceFromTrigger);
          }
        }
        return result;
      }
    }

    public IEnumerator Init(int index, GameStatus status)
    {
      sequenceIndex = index;
      this.GameStatus = status;

      yield return InitInternal();
    }

    public IEnumerator Preload()
    {
      // A preload started during an unload waits for it, then finds isLoaded cleared and loads
      // again. A call made during a load returns at once without waiting; Activate does its own
      // waiting for that case.
      while (isUnloading)
      {
        yield return null;
      }

      if (isLoading || isLoaded)
      {
        yield break;
      }
      isLoading = true;

      yield return PreloadInternal();

      isLoading = false;
      isLoaded = true;
    }

    public IEnumerator Unload()
    {
      while (isLoading)
      {
        yield return null;
      }

      // isLoaded is cleared before the hook runs, so callers see the stage as unloaded from the
      // start of the release.
      isLoaded = false;
      isUnloading = true;
      yield return UnloadInternal();
      isUnloading = false;
    }

    public IEnumerator Activate()
    {
      if (isActivated)
      {
        yield break;
      }

      // A second caller arriving while activation runs waits for the first to finish, so the
      // events are not activated twice.
      if (isActivating)
      {
        while (!isActivated)
        {
          yield return null;
        }
        yield break;
      }
      isActivating = true;

      // Waits until a load or unload under way has finished.
      while (isLoading || isUnloading)
      {
        yield return null;
      }

      if (!isLoaded)
      {
        yield return Preload();
      }

      yield return events.Activate(GameStatus);
      yield return ActivateInternal();

      isActivated = true;
      isActivating = false;
    }

    public IEnumerator Execute()
    {
      yield return Activate();

      yield return ExecuteInternal();

      DispatchComplete();
    }

    protected virtual IEnumerator InitInternal()
    {
      yield break;
    }

    protected virtual IEnumerator PreloadInternal()
    {
      yield break;
    }

    protected virtual IEnumerator UnloadInternal()
    {
      yield break;
    }

    protected virtual IEnumerator ExecuteInternal()
    {
      yield break;
    }

    protected virtual IEnumerator ActivateInternal()
    {
      yield break;
    }

    protected void DispatchComplete()
    {
      Completed?.Invoke(sequenceIndex);
    }

    protected IEnumerator ExecuteEvents(IEnumerable<BaseEvent> events, GameStatus status)
    {
      foreach (var mapEvent in events.Where(candidate => candidate.CanExecute(status)))
      {
        yield return mapEvent.Execute(status);
      }
    }

    public BaseSequence Clone()
    {
      if (!events)
      {
        throw new NullReferenceException("There is no event configured.");
      }
      // Instantiate copies the serialized fields, and the copied events reference is then replaced
      // with the result of events.Clone().
      var clone = Instantiate(this);
      clone.events = events.Clone();
      return clone;
    }

    public void Dispose()
    {
      foreach (var mapEvent in Events)
      {
        mapEvent.Dispose();
      }
      Destroy(this);
    }
  }
}
