using System;
using UnityEngine;

namespace Util
{
	/// <summary>
	/// Name of a game event with its hashed id. Two ids are equal when their hashes are, so an id
	/// built from a string matches one read from an asset.
	/// </summary>
	[Serializable]
	public struct EventId : IEquatable<EventId>, ISerializationCallbackReceiver
	{
		[SerializeField, HideInInspector] public int id;
		[SerializeField, HideInInspector] public string name;

		public int Id => id;

		public EventId(string name)
		{
			this.name = name;
			id = Hash(name);
		}

		public static implicit operator EventId(string name) => new EventId(name);

		public bool Equals(EventId other)
		{
			return Id == other.Id;
		}

		/// <summary>
		/// The id is refreshed from the name before saving. A null or empty name maps to 0.
		/// </summary>
		public void OnBeforeSerialize()
		{
			id = Hash(name);
		}

		public void OnAfterDeserialize()
		{
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			return obj is EventId && Equals((EventId)obj);
		}

		public override int GetHashCode()
		{
			return Id;
		}

		public override string ToString()
		{
			if (string.IsNullOrEmpty(name))
			{
				return $"{id}";
			}
			return $"{name}";
		}

		private static int Hash(string name)
		{
			return string.IsNullOrEmpty(name) ? 0 : name.GetHashCode();
		}
	}
}
