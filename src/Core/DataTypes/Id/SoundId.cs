/*
 * Defines two name-based ids, one for sound banks and one for sounds. Each compares and hashes
 * only id, which is the hash of its name. Each has an Invalid value built from the empty string,
 * and each refreshes id from name in OnBeforeSerialize so Unity saves matching values. The two
 * types share no code, so equal names in different types cannot be compared with each other.
 */
using System;
using UnityEngine;

namespace Core.DataTypes.Id
{
	[Serializable]
	public struct SoundBankId : IEquatable<SoundBankId>, ISerializationCallbackReceiver
	{
		public static SoundBankId Invalid { get; } = new SoundBankId(string.Empty);
		public static bool operator ==(SoundBankId left, SoundBankId right) => left.Equals(right);
		public static bool operator !=(SoundBankId left, SoundBankId right) => !left.Equals(right);

		[SerializeField, HideInInspector] public int id;
		[SerializeField, HideInInspector] public string name;

		public int Id => id;
		public bool IsValid => this != Invalid;

		public SoundBankId(string name)
		{
			this.name = name;
			id = name.GetHashCode();
		}

		public bool Equals(SoundBankId other)
		{
			// Bank equality uses only the hashes, so colliding names are treated as the same bank.
			return Id == other.Id;
		}

		public void OnBeforeSerialize()
		{
			// Null and empty bank names store Invalid's id.
			id = string.IsNullOrEmpty(name) ? Invalid.Id : name.GetHashCode();
		}

		public void OnAfterDeserialize()
		{
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			return obj is SoundBankId && Equals((SoundBankId)obj);
		}

		public override int GetHashCode()
		{
			return Id;
		}

		public override string ToString()
		{
			// Prints the id when no bank name is set.
			if (string.IsNullOrEmpty(name))
			{
				return $"{id}";
			}
			return $"{name}";
		}
	}

	/// <summary>
	/// Same scheme as SoundBankId, applied to individual sounds. Serialized fields such as
	/// MainMenuLoaded.musicId rely on OnBeforeSerialize to keep id in step with name.
	/// </summary>
	[Serializable]
	public struct SoundId : IEquatable<SoundId>, ISerializationCallbackReceiver
	{
		public static SoundId Invalid { get; } = new SoundId(string.Empty);
		public static bool operator ==(SoundId left, SoundId right) => left.Equals(right);
		public static bool operator !=(SoundId left, SoundId right) => !left.Equals(right);

		[SerializeField, HideInInspector] public int id;
		[SerializeField, HideInInspector] public string name;

		public int Id => id;
		public bool IsValid => this != Invalid;

		public SoundId(string name)
		{
			this.name = name;
			id = name.GetHashCode();
		}

		public bool Equals(SoundId other)
		{
			// Sounds are equal when their hashes match, including when different names happen to
			// collide.
			return Id == other.Id;
		}

		public void OnBeforeSerialize()
		{
			// An empty or null sound name serializes to the same id as Invalid.
			id = string.IsNullOrEmpty(name) ? Invalid.Id : name.GetHashCode();
		}

		public void OnAfterDeserialize()
		{
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			return obj is SoundId && Equals((SoundId)obj);
		}

		public override int GetHashCode()
		{
			return Id;
		}

		public override string ToString()
		{
			// Without a name, the numeric id is printed.
			if (string.IsNullOrEmpty(name))
			{
				return $"{id}";
			}
			return $"{name}";
		}
	}
}
