// Stand-in for the AppsFlyer Unity SDK: the callbacks component the native side sends its replies to.
using System;
using UnityEngine;

namespace AppsFlyerSDK
{
    public class AppsFlyerTrackerCallbacks : MonoBehaviour
    {
        public event Action<string> ConversionDataReceived;
        public event Action<string> ConversionDataReceiveError;

        public void didReceiveConversionData(string conversionData)
        {
            Debug.Log("AppsFlyerTrackerCallbacks.didReceiveConversionData " + conversionData);
            ConversionDataReceived?.Invoke(conversionData);
        }
    }
}
