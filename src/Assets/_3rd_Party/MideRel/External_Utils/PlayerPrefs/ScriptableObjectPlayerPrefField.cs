using MideRel.Utils;
using UnityEngine;

namespace Assets._3rd_Party.MideRel.External_Utils.PlayerPrefs
{
	public class ScriptableObjectPlayerPrefField<T> : BasePlayerPrefField<T> where T : ScriptableObject
	{
		/// <param name="playerPrefKey">Specified a field's key in PlayerPrefs.</param>
		/// <param name="defaultValue">If a field isn't saved in a player's PlayerPrefs yet, it will return this value.</param>
		public ScriptableObjectPlayerPrefField(string playerPrefKey, T defaultValue) : base(playerPrefKey, defaultValue)
		{
		}

		protected override T GetPlayerPrefData()
		{
			var json = UnityEngine.PlayerPrefs.GetString(PlayerPrefKey, null);
			if (string.IsNullOrEmpty(json))
			{
				SetPlayerPrefData(DefaultValue);
				return DefaultValue;
			}

			// Every load creates a new instance, so references held from an earlier load are not
			// updated.
			var obj = ScriptableObject.CreateInstance<T>();
			json.PopulateObject(obj);
			return obj;
		}

		/// <summary>
		/// Use after modifying the object to save changes
		/// </summary>
		public void SaveChanges()
		{
			// Changes made inside the object are written only here.
			SetPlayerPrefData(Value);
		}

		protected override void SetPlayerPrefData(T value)
		{
			string json = null;
			if (value != null)
			{
				json = value.Serialize();
			}

			UnityEngine.PlayerPrefs.SetString(PlayerPrefKey, json);
			UnityEngine.PlayerPrefs.Save();
		}
	}
}
