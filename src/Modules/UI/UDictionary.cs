using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
	/// <summary>
	/// Dictionary that Unity can serialize: the pairs are stored as two lists, keys[i] mapping to
	/// values[i]. The lookup table is built from the lists on first use after loading.
	/// </summary>
	[Serializable]
	public class UDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>, ISerializationCallbackReceiver
	{
		[SerializeField] private List<TKey> keys = new List<TKey>();
		[SerializeField] private List<TValue> values = new List<TValue>();

		[NonSerialized] private Dictionary<TKey, TValue> dictionary;

		/// <summary>
		/// A key listed twice keeps its last value; extra entries in the longer list are ignored.
		/// </summary>
		private Dictionary<TKey, TValue> Lookup
		{
			get
			{
				if (dictionary == null)
				{
					dictionary = new Dictionary<TKey, TValue>();
					int count = Math.Min(keys?.Count ?? 0, values?.Count ?? 0);
					for (int i = 0; i < count; i++)
					{
						dictionary[keys[i]] = values[i];
					}
				}
				return dictionary;
			}
		}

		public TValue this[TKey key]
		{
			get { return Lookup[key]; }
			set { Lookup[key] = value; }
		}

		public void Add(TKey key, TValue value)
		{
			Lookup.Add(key, value);
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return Lookup.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Writes the table back to the lists. Until the table is first used the lists are already
		/// current, so they are left as they are.
		/// </summary>
		public void OnBeforeSerialize()
		{
			if (dictionary == null) return;
			keys = new List<TKey>(dictionary.Keys);
			values = new List<TValue>(dictionary.Values);
		}

		/// <summary>
		/// The lists may have changed, so the table is rebuilt on next use.
		/// </summary>
		public void OnAfterDeserialize()
		{
			dictionary = null;
		}
	}
}
