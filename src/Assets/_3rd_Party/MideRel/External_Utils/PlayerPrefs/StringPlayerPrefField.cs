namespace Assets._3rd_Party.MideRel.External_Utils.PlayerPrefs
{
	/// <summary>
	/// Representation of a string field that saves in Unity's PlayerPrefs.
	/// Any changes made to this object will be automatically applied in PlayerPrefs.
	/// </summary>
	public class StringPlayerPrefField : BasePlayerPrefField<string>
	{
		/// <param name="playerPrefKey">Specified a field's key in PlayerPrefs.</param>
		/// <param name="defaultValue">If a field isn't saved in a player's PlayerPrefs yet, it will return this value.</param>
		public StringPlayerPrefField(string playerPrefKey, string defaultValue) : base(playerPrefKey, defaultValue)
		{
		}

		/// <summary>
		/// Unlike the JSON fields, a missing key is not written back with the default.
		/// </summary>
		protected override string GetPlayerPrefData()
		{
			return UnityEngine.PlayerPrefs.GetString(PlayerPrefKey, DefaultValue);
		}

		protected override void SetPlayerPrefData(string value)
		{
			// Save flushes to disk on every set, not only when the application quits.
			UnityEngine.PlayerPrefs.SetString(PlayerPrefKey, value);
			UnityEngine.PlayerPrefs.Save();
		}
	}
}
