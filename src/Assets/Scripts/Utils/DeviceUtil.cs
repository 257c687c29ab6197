// UNITY
using UnityEngine;

namespace Assets.Scripts.Utils {
	public static class DeviceUtil
	{
		public readonly static float IphoneXNotchWidth = 90f;

		private readonly static string IphoneXDeviceModelString = "iPhone10,6";

		public static bool IsPhoneX
		{
			// Exact string comparison against one model identifier; any other model string, even a
			// close variant, yields false.
			get { return SystemInfo.deviceModel == IphoneXDeviceModelString;  }
		}
	}
}
