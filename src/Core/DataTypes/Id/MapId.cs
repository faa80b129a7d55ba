/*
 * Names a map and compares maps only by id, the hash of that name. Invalid is built from the empty
 * string, IsValid checks against it, and OnBeforeSerialize recomputes id from name each time Unity
 * serializes.
 */
using System;
using UnityEngine;

namespace Core.DataTypes.Id
{
	[Serializable]
	public struct MapId : IEquatable<MapId>, ISerializationCallbackReceiver
	{
		public static MapId Invalid { get; } = new MapId(string.Empty);
		public static bool operator ==(MapId left, MapId right) => left.Equals(right);
		public static bool operator !=(MapId left, MapId right) => !left.Equals(right);

		[SerializeField, HideInInspector] public int id;
		[SerializeField, HideInInspector] public string name;

		public int Id => id;
		public bool IsValid => this != Invalid;

		public MapId(string name)
		{
			this.name = name;
			id = name.GetHashCode();
		}

		public bool Equals(MapId other)
		{
			// Only the hash is compared, so colliding names would make two maps equal.
			return Id == other.Id;
		}

		public void OnBeforeSerialize()
		{
			// Null or empty names store the same id as Invalid.
			id = string.IsNullOrEmpty(name) ? Invalid.Id : name.GetHashCode();
		}

		public void OnAfterDeserialize()
		{
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			return obj is MapId && Equals((MapId)obj);
		}

		public override int GetHashCode()
		{
			return Id;
		}

		public override string ToString()
		{
			// Without a name, the string form is the raw id.
			if (string.IsNullOrEmpty(name))
			{
				return $"{id}";
			}
			return $"{name}";
		}
	}
}
