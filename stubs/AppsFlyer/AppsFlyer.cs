// Stand-in for the AppsFlyer Unity SDK (device side): the static AppsFlyer API. It prints the calls it
// gets; init answers a conversion-data request on the next frame through the callbacks object it names.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AppsFlyerSDK
{
    public static class AppsFlyer
    {
        private static string _appsFlyerId;

        public static void setIsDebug(bool isDebug)
        {
            Debug.Log("AppsFlyer.setIsDebug " + isDebug);
        }

        public static void setAppID(string appId)
        {
            Debug.Log("AppsFlyer.setAppID " + appId);
        }

        // The SDK reports the install's attribution to the GameObject named callbackObjectName, as
        // UnitySendMessage would; a store install with no campaign is organic.
        public static void init(string devKey, string callbackObjectName)
        {
            Debug.Log("AppsFlyer.init " + callbackObjectName);
            Action answer = null;
            answer = () =>
            {
                Engine.Updated -= answer;
                var target = GameObject.Find(callbackObjectName);
                var callbacks = target == null ? null : target.GetComponent<AppsFlyerTrackerCallbacks>();
                if (callbacks == null)
                {
                    Debug.Log("AppsFlyer: no callbacks object " + callbackObjectName);
                    return;
                }
                callbacks.didReceiveConversionData("{\"af_status\":\"Organic\",\"af_message\":\"organic install\"}");
            };
            Engine.Updated += answer;
        }

        // One id per install, made on first use.
        public static string getAppsFlyerId()
        {
            if (_appsFlyerId == null)
            {
                _appsFlyerId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "-" + Math.Abs(Guid.NewGuid().GetHashCode());
            }
            return _appsFlyerId;
        }

        public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
        {
            var values = new List<string>();
            foreach (var pair in eventValues)
            {
                values.Add(pair.Key + "=" + pair.Value);
            }
            Debug.Log("AppsFlyer.trackRichEvent " + eventName + " {" + string.Join(", ", values) + "}");
        }

        public static void trackEvent(string eventName, string eventValue)
        {
            Debug.Log("AppsFlyer.trackEvent " + eventName + " " + eventValue);
        }
    }
}
