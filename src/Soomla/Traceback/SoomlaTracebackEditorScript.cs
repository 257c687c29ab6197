/*
 * Holds Traceback settings in a ScriptableObject whose ObjectDictionary is mirrored into
 * PlayerPrefs. Instance loads the asset from Resources or creates a blank one, SetConfigValue
 * writes a value to both stores under one composed key, and GetConfigValue reads the dictionary
 * first, falling back to PlayerPrefs and copying the result back.
 */
using UnityEngine;
using Soomla.Traceback;

namespace Soomla.Traceback
{
	/// <summary>
	/// This class is responsible for holding the Soomla Traceback settings for this game. </summary>
	/// It is never used in another context other than setting up Traceback.
	/// 
	public class SoomlaTracebackEditorScript : ScriptableObject
	{

		private const string soomlaTracebackSettingsAssetName = "SoomlaTracebackEditorScript";
		private const string soomSettingsPath = "SoomlaTraceback/Resources";
		private const string soomSettingsAssetExtension = ".asset";

		public static GUILayoutOption FieldHeight = GUILayout.Height(16);
		public static GUILayoutOption FieldWidth = GUILayout.Width(120);
		public static GUILayoutOption SpaceWidth = GUILayout.Width(24);
		public static GUIContent EmptyContent = new GUIContent("");
		
		[SerializeField]
		public ObjectDictionary TracebackSettings = new ObjectDictionary();

		public static JSONObject versionJson;
		public static WWW www;

		private static SoomlaTracebackEditorScript instance;

		public static SoomlaTracebackEditorScript Instance {
			get {
				if (instance == null) {
					instance = Resources.Load (soomlaTracebackSettingsAssetName) as SoomlaTracebackEditorScript;

					if (instance == null) {
						// Fallback when no asset is found: a fresh instance with an empty settings
						// dictionary, not saved as an asset here.
						instance = ScriptableObject.CreateInstance<SoomlaTracebackEditorScript>();
					}
				}

				return instance;
			}
		}


		public static void DirtyEditor() {
		}

		public static void SetConfigValue(string prefix, string key, string value) {
			// Keys are composed as Soomla.Traceback.<prefix>.<key>, so prefix "p" and key "k" give
			// "Soomla.Traceback.p.k".
			PlayerPrefs.SetString("Soomla.Traceback." + prefix + "." + key, value);
			
			Instance.TracebackSettings["Soomla.Traceback." + prefix + "." + key] = value;
			PlayerPrefs.Save();
		}
		
		public static string GetConfigValue(string prefix, string key) {
			string value = "";
			if (SoomlaTracebackEditorScript.Instance.TracebackSettings.TryGetValue("Soomla.Traceback." + prefix + "." + key, out value) &&
				value.Length > 0) {
				return value;
			} else {
				// An empty dictionary value also falls through; GetString yields "" for a missing
				// pref, that result is written back to both stores, and null is returned when it
				// is empty.
				value = PlayerPrefs.GetString("Soomla.Traceback." + prefix + "." + key);
				SoomlaTracebackEditorScript.SetConfigValue(prefix, key, value);
				if (value.Length > 0) {
					return value;
				}
			}
			
			return null;
		}
	}
}
