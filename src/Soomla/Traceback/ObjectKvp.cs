using UnityEngine.Soomla.Traceback;

namespace Soomla.Traceback
{
	/// <summary>
	/// A string pair of an ObjectDictionary.
	/// </summary>
	[System.Serializable]
	public class ObjectKvp : UnityKeyValuePair<string, string>
	{
		public ObjectKvp(string key, string value) : base(key, value)
		{
		}
	}
}
