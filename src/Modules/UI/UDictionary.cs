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
	public class UDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
	{
		[SerializeField] private List<TKey> keys = new List<TKey>();
		[SerializeField] private List<TValue> values = new List<TValue>();

		private Dictionary<TKey, TValue> dictionary;

		/// <summary>
		/// A key listed twice keeps its last value.
		/// </summary>
		private Dictionary<TKey, TValue> Lookup
		{
			get
			{
				if (dictionary == null)
				{
					dictionary = new Dictionary<TKey, TValue>();
					for (int i = 0; i < keys.Count; i++)
					{
						dictionary[keys[i]] = values[i];
					}
				}
				return dictionary;
			}
		}

		public TValue this[TKey key] => Lookup[key];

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
	}
}
