using UnityEngine;

namespace UnityEngine.Soomla.Traceback
{
	/// <summary>
	/// Fixes the key type to string, so subclasses choose only the value type.
	/// </summary>
	public abstract class UnityDictionary<V> : UnityDictionary<string, V> {
		protected UnityDictionary() : base() {
		}
	}
}
