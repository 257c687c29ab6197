using MideRel.Utils;

namespace Assets._3rd_Party.MideRel.External_Utils.PlayerPrefs
{
	public class StructPlayerPrefField<T> : BasePlayerPrefField<T> where T : struct
	{
		/// <param name="playerPrefKey">Specified a field's key in PlayerPrefs.</param>
		/// <param name="defaultValue">If a field isn't saved in a player's PlayerPrefs yet, it will return this value.</param>
		public StructPlayerPrefField(string playerPrefKey, T defaultValue) : base(playerPrefKey, defaultValue)
		{
		}

		protected override T GetPlayerPrefData()
		{
			var json = UnityEngine.PlayerPrefs.GetString(PlayerPrefKey, null);
			if (string.IsNullOrEmpty(json))
			{
				// The default is stored, so the next load finds a stored value.
				SetPlayerPrefData(DefaultValue);
				return DefaultValue;
			}

			return json.Deserialize<T>();
		}

		/// <summary>
		/// Use after modifying the object to save changes
		/// </summary>
		public void SaveChanges()
		{
			SetPlayerPrefData(Value);
		}

		protected override void SetPlayerPrefData(T value)
		{
			var json = value.Serialize();
			UnityEngine.PlayerPrefs.SetString(PlayerPrefKey, json);
			UnityEngine.PlayerPrefs.Save();
		}
	}
}
