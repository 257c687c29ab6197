using UnityEngine;

namespace MideRel.PriteRix
{
    public static class PriteRixUtil
    {
        /// <summary>
        /// The device's advertising id from Google Play services through the Android bridge;
        /// empty off Android or when the services give none.
        /// </summary>
        public static string GetAdvertisingIdentifier()
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return "";
            }

            using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (var client = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient"))
            {
                var activity = player.GetStatic<AndroidJavaObject>("currentActivity");
                var info = client.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", activity);
                return info == null ? "" : info.Call<string>("getId") ?? "";
            }
        }
    }
}
