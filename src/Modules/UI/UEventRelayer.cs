/*
 * Exposes three Inspector-wired UnityEvents through public methods, with the bool event raised by
 * separate parameterless on and off calls, so other events can trigger them without passing
 * arguments.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Modules.UI
{
	public class UEventRelayer : MonoBehaviour
	{
		[SerializeField] private UnityEvent relayedEvent = new UnityEvent();
		[SerializeField] private BoolRelayedEvent relayedBoolEvent = new BoolRelayedEvent();
		[SerializeField] private IntRelayedEvent relayedIntEvent = new IntRelayedEvent();

		public void TriggerRelayedEvent()
		{
			if (relayedEvent != null)
			{
				relayedEvent.Invoke();
			}
		}

		public void TriggerRelayedBoolEventOn()
		{
			if (relayedBoolEvent != null)
			{
				relayedBoolEvent.Invoke(true);
			}
		}

		public void TriggerRelayedBoolEventOff()
		{
			if (relayedBoolEvent != null)
			{
				relayedBoolEvent.Invoke(false);
			}
		}

		public void TriggerRelayedIntEvent(int value)
		{
			if (relayedIntEvent != null)
			{
				relayedIntEvent.Invoke(value);
			}
		}

		/// <summary>
		/// Concrete non-generic subclasses let Unity serialize the typed events and show them in
		/// the Inspector.
		/// </summary>
		[Serializable]
		private class BoolRelayedEvent : UnityEvent<bool>
		{
		}

		[Serializable]
		private class IntRelayedEvent : UnityEvent<int>
		{
		}
	}
}
