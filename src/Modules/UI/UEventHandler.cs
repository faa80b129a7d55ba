using System.Collections.Generic;

namespace Modules.UI
{
	/// <summary>
	/// Event without argument. Consumable listeners run on the next Invoke only; the others stay
	/// until removed.
	/// </summary>
	public class UEventHandler
	{
		public delegate void EventHandler();

		private readonly List<EventHandler> listeners = new List<EventHandler>();
		private readonly List<EventHandler> consumableListeners = new List<EventHandler>();

		public static UEventHandler operator +(UEventHandler handler, EventHandler listener)
		{
			handler.AddListener(listener);
			return handler;
		}

		public void AddListener(EventHandler listener)
		{
			listeners.Add(listener);
		}

		public void AddConsumableListener(EventHandler listener)
		{
			consumableListeners.Add(listener);
		}

		/// <summary>
		/// Listeners added while invoking wait for the next Invoke.
		/// </summary>
		public void Invoke()
		{
			var consumed = consumableListeners.ToArray();
			consumableListeners.Clear();

			foreach (var listener in listeners.ToArray()) listener();
			foreach (var listener in consumed) listener();
		}
	}

	/// <summary>
	/// Event with one argument.
	/// </summary>
	public class UEventHandler<T>
	{
		public delegate void EventHandler(T arg);

		private readonly List<EventHandler> listeners = new List<EventHandler>();

		public void AddListener(EventHandler listener)
		{
			listeners.Add(listener);
		}

		public void RemoveListener(EventHandler listener)
		{
			listeners.Remove(listener);
		}

		/// <summary>
		/// Listeners are copied first, so one may remove itself while it runs.
		/// </summary>
		public void Invoke(T arg)
		{
			foreach (var listener in listeners.ToArray()) listener(arg);
		}
	}
}
