using MideRel.Utils;
using UnityEngine;

namespace Assets._3rd_Party.MideRel.External_Utils.PlayerPrefs
{
	public class ClassPlayerPrefField<T> : BasePlayerPrefField<T> where T : class
	{
		/// <param name="playerPrefKey">Specified a field's key in PlayerPrefs.</param>
		/// <param name="defaultValue">If a field isn't saved in a player's PlayerPrefs yet, it will return this value.</param>
		public ClassPlayerPrefField(string playerPrefKey, T defaultValue) : base(playerPrefKey, defaultValue)
		{
		}

		protected override T GetPlayerPrefData()
		{
			var json = UnityEngine.PlayerPrefs.GetString(PlayerPrefKey, null);
			if (string.IsNullOrEmpty(json))
			{
				// The default is written back, so the next load finds a stored value.
				SetPlayerPrefData(DefaultValue);
				return DefaultValue;
			}

			var obj = json.Deserialize<T>();
			if (obj == null)
			{
				// Data that does not deserialize is also overwritten with the default.
				SetPlayerPrefData(DefaultValue);
				return DefaultValue;
			}

			return obj;
		}

		/// <summary>
		/// Use after modifying the object to save changes
		/// </summary>
		public void SaveChanges()
		{
			// Changes made inside the object don't pass through the Value setter, so they are
			// written only here.
			SetPlayerPrefData(Value);
		}

		protected override void SetPlayerPrefData(T value)
		{
			string json = null;
			if (value != null)
			{
				json = value.Serialize();
			}

			// A null value is stored as a null string, and the next load falls back to the
			// default.
			UnityEngine.PlayerPrefs.SetString(PlayerPrefKey, json);
			UnityEngine.PlayerPrefs.Save();
		}
	}
}
