/*
 * Serializable generic key-value pair; ObjectKvp narrows it to string keys and values.
 */
namespace UnityEngine.Soomla.Traceback
{
	[System.Serializable]
	public class UnityKeyValuePair<K, V> {
		public K Key;
		public V Value;

		public UnityKeyValuePair(K key, V value) {
			Key = key;
			Value = value;
		}
	}
}
