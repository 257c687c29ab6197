using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Soomla.Traceback
{
	/// <summary>
	/// A dictionary kept as a serializable list of pairs: subclasses hold the list and decide how
	/// a pair is set; a missing key reads as default(V).
	/// </summary>
	public abstract class UnityDictionary<K, V> {
		protected abstract List<UnityKeyValuePair<K, V>> KeyValuePairs { get; set; }

		protected abstract void SetKeyValuePair(K k, V v);

		public V this[K key] {
			get {
				V value;
				TryGetValue(key, out value);
				return value;
			}
			set { SetKeyValuePair(key, value); }
		}

		public bool TryGetValue(K key, out V value) {
			UnityKeyValuePair<K, V> pair = KeyValuePairs.Find(x => Equals(x.Key, key));
			value = pair == null ? default(V) : pair.Value;
			return pair != null;
		}
	}

	/// <summary>
	/// Fixes the key type to string, so subclasses choose only the value type.
	/// </summary>
	public abstract class UnityDictionary<V> : UnityDictionary<string, V> {
		protected UnityDictionary() : base() {
		}
	}
}
