namespace Assets._3rd_Party.MideRel.External_Utils.PlayerPrefs
{
	/// <summary>
	/// Representation of a field that saves in Unity's PlayerPrefs.
	/// Any changes made to this object will be automatically applied in PlayerPrefs.
	/// </summary>
	/// <typeparam name="T">Type of field.</typeparam>
	public abstract class BasePlayerPrefField<T>
	{
		/// <param name="playerPrefKey">Specified a field's key in PlayerPrefs.</param>
		/// <param name="defaultValue">If a field isn't saved in a player's PlayerPrefs yet, it will return this value.</param>
		protected BasePlayerPrefField(string playerPrefKey, T defaultValue)
		{
			if (StringUtil.IsNullOrEmpty(playerPrefKey))
			{
				throw new System.Exception("Player pref key must not be null or empty");
			}

		    PlayerPrefKey = playerPrefKey;
			DefaultValue = defaultValue;
		}

		public T Value
		{
			get
			{
				// After the first read, values come from the cache, and writes to the same key
				// made elsewhere are not seen.
				if (_hasValue)
				{
					return _cache;
				}

				LoadData();
			    return _cache;
			}

			set
			{
				// Storage is written before the cache, so if the write throws the cache keeps the
				// old value.
				SetPlayerPrefData(value);
				_cache = value;
			}
		}

	    protected readonly string PlayerPrefKey;

		protected readonly T DefaultValue;

	    /// <summary>
	    /// Forces a fresh read from PlayerPrefs and refreshes the cache.
	    /// </summary>
	    public void LoadData()
	    {
	        _cache = GetPlayerPrefData();
	        _hasValue = true;
	        
	    }

		protected abstract T GetPlayerPrefData();

		protected abstract void SetPlayerPrefData(T value);

		private bool _hasValue;

		private T _cache;
	}
}
