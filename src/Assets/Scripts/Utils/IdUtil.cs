/*
 * Returns an id string: in the editor, a random number drawn once when the class loads; on
 * devices, the platform device identifier.
 */
using UnityEngine;

namespace Assets.Scripts.Utils {
	public static class IdUtil {
		private static readonly int randomNumber;

		static IdUtil() {
			randomNumber = Random.Range(100000, 1000000000);
		}

		public static string GetClientId() {

			if(Application.isEditor) {
				return "editor" + randomNumber;
			} else {
				return SystemInfo.deviceUniqueIdentifier;
			}
		}
	}
}
