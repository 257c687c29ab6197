/*
 * Stores booleans in PlayerPrefs as the ints 1 and 0. It also offers a typed getter and setter for
 * one login flag.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
	public static class PlayerPrefUtil
	{
		private const string WAS_LOGGED_IN_TO_FACEBOOK = "WasLoggedInToFacebook";

		public static bool GetBoolean(string key, bool defaultValue)
		{
			// Only a stored 1 reads as true, so any other stored int reads as false.
			return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
		}

		public static void SetBoolean(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
			// Each write is flushed to disk at once rather than waiting for the application to
			// quit.
			PlayerPrefs.Save();
		}

		public static void SetWasLoggedInToFacebook(bool isLoggedIn)
		{
			SetBoolean(WAS_LOGGED_IN_TO_FACEBOOK, isLoggedIn);
		}

		public static bool GetWasLoggedInToFacebook()
		{
			return GetBoolean(WAS_LOGGED_IN_TO_FACEBOOK, false);
		}
	}
}
