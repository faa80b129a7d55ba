using System;
using System.Collections.Generic;

namespace Util
{
	/// <summary>
	/// Event bus of one game session. Plain listeners run on every trigger of their id; listeners
	/// taking a payload run only when the trigger carries one.
	/// </summary>
	public class GlobalEvent : IDisposable
	{
		private readonly Dictionary<EventId, List<Action>> listeners = new Dictionary<EventId, List<Action>>();
		private readonly Dictionary<EventId, List<Action<object>>> payloadListeners = new Dictionary<EventId, List<Action<object>>>();

		public void AddListener(EventId id, Action callback)
		{
			Add(listeners, id, callback);
		}

		public void AddListener(EventId id, Action<object> callback)
		{
			Add(payloadListeners, id, callback);
		}

		public void RemoveListener(EventId id, Action callback)
		{
			Remove(listeners, id, callback);
		}

		public void RemoveListener(EventId id, Action<object> callback)
		{
			Remove(payloadListeners, id, callback);
		}

		/// <summary>
		/// Listeners are copied first, so one may add or remove listeners while it runs.
		/// </summary>
		public void Trigger(EventId id)
		{
			if (listeners.TryGetValue(id, out var list))
			{
				foreach (var callback in list.ToArray()) callback();
			}
		}

		public void Trigger(EventId id, object data)
		{
			Trigger(id);
			if (payloadListeners.TryGetValue(id, out var list))
			{
				foreach (var callback in list.ToArray()) callback(data);
			}
		}

		public void Dispose()
		{
			listeners.Clear();
			payloadListeners.Clear();
		}

		private static void Add<T>(Dictionary<EventId, List<T>> table, EventId id, T callback)
		{
			if (!table.TryGetValue(id, out var list))
			{
				list = new List<T>();
				table.Add(id, list);
			}
			list.Add(callback);
		}

		private static void Remove<T>(Dictionary<EventId, List<T>> table, EventId id, T callback)
		{
			if (table.TryGetValue(id, out var list))
			{
				list.Remove(callback);
			}
		}
	}
}
