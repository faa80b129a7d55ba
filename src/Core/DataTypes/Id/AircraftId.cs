/*
 * Identifies an aircraft by name but compares and hashes only the int hash of that name stored in
 * id. Invalid uses the empty name, and IsValid compares against it. OnBeforeSerialize recomputes
 * id from name before Unity saves, so values edited in the Inspector stay consistent.
 */
using System;
using UnityEngine;

namespace Core.DataTypes.Id
{
	[Serializable]
	public struct AircraftId : IEquatable<AircraftId>, ISerializationCallbackReceiver
	{
		public static AircraftId Invalid { get; } = new AircraftId(string.Empty);
		public static bool operator ==(AircraftId left, AircraftId right) => left.Equals(right);
		public static bool operator !=(AircraftId left, AircraftId right) => !left.Equals(right);

		[SerializeField, HideInInspector] public int id;
		[SerializeField, HideInInspector] public string name;

		public int Id => id;
		public bool IsValid => this != Invalid;

		public AircraftId(string name)
		{
			this.name = name;
			id = name.GetHashCode();
		}

		public bool Equals(AircraftId other)
		{
			// Two different names with the same hash compare as equal.
			return Id == other.Id;
		}

		public void OnBeforeSerialize()
		{
			// A null or empty name serializes to Invalid's id, because Invalid is built from
			// string.Empty.
			id = string.IsNullOrEmpty(name) ? Invalid.Id : name.GetHashCode();
		}

		public void OnAfterDeserialize()
		{
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			return obj is AircraftId && Equals((AircraftId)obj);
		}

		public override int GetHashCode()
		{
			return Id;
		}

		public override string ToString()
		{
			if (string.IsNullOrEmpty(name))
			{
				// Falls back to the numeric id when no name is stored.
				return $"{id}";
			}
			return $"{name}";
		}
	}
}
