/*
 * Keeps string-to-string settings as a serializable list of ObjectKvp entries and adapts it to
 * UnityDictionary, converting entries to and from UnityKeyValuePair on each access. Lookups go
 * through the rebuilt list, while writes edit the stored list in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Soomla.Traceback;

namespace Soomla.Traceback
{
	[System.Serializable]
	public class ObjectDictionary : UnityDictionary<string>
	{
		public List<ObjectKvp> values = new List<ObjectKvp>();

		protected override List<UnityKeyValuePair<string, string>> KeyValuePairs
		{
			get
			{
				if (this.values == null)
				{
					this.values = new List<ObjectKvp>();
				}
				// A new list is built on every read, so edits made to the returned list never
				// reach values.
				List<UnityKeyValuePair<string, string>> list = new List<UnityKeyValuePair<string, string>>();
				foreach (ObjectKvp objectKvp in this.values)
				{
					list.Add(this.ConvertOkvp(objectKvp));
				}
				return list;
			}
			set
			{
				if (value == null)
				{
					this.values = new List<ObjectKvp>();
				}
				else
				{
					this.values = new List<ObjectKvp>();
					foreach (UnityKeyValuePair<string, string> keyValuePair in value)
					{
						this.values.Add(this.ConvertUkvp(keyValuePair));
					}
				}
			}
		}

		public ObjectKvp ConvertUkvp(UnityKeyValuePair<string, string> ukvp)
		{
			return new ObjectKvp(ukvp.Key, ukvp.Value);
		}

		public UnityKeyValuePair<string, string> ConvertOkvp(ObjectKvp okvp)
		{
			return new UnityKeyValuePair<string, string>(okvp.Key, okvp.Value);
		}

		protected override void SetKeyValuePair(string k, string v)
		{
			// Keys are matched with ==: an existing key is replaced, or removed when v is null,
			// and a key not found is appended.
			int index = this.values.FindIndex((ObjectKvp x) => x.Key == k);
			if (index != -1)
			{
				if (v != null)
				{
					this.values[index] = new ObjectKvp(k, v);
				}
				else
				{
					this.values.RemoveAt(index);
				}
			}
			else
			{
				this.values.Add(new ObjectKvp(k, v));
			}
		}
	}
}
