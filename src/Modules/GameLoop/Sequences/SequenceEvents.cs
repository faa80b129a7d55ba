/*
 * Holds a sequence's map events and provides per-run copies, disposal, and trigger activation in
 * order.
 */
using System;
using System.Collections;
using System.Linq;
using Modules.Map.Events;
using UnityEngine;

namespace Modules.GameLoop.Sequences
{
    public class SequenceEvents : ScriptableObject, IDisposable
    {
        [SerializeField]
        private BaseEvent[] events;

        public BaseEvent[] Events
        {
            get
            {
                return this.events;
            }
        }

        public SequenceEvents Clone()
        {
            // Each event is cloned before the container is, so the copy owns its own events and
            // triggers instead of sharing the asset's.
            BaseEvent[] clonedEvents = this.events.Select(mapEvent => mapEvent.Clone()).ToArray();
            
            SequenceEvents clonedSequenceEvents = Instantiate(this);
            clonedSequenceEvents.events = clonedEvents;

            return clonedSequenceEvents;
        }

        public void Dispose()
        {
            foreach (var evt in Events)
                evt.Dispose();
            
            Destroy(this);
        }

        public IEnumerator Activate(GameStatus gameStatus)
        {
            // Each event's trigger activation finishes before the next event's activation starts.
            foreach (var evt in this.events)
                yield return evt.Activate(gameStatus);
        }
    }
}
