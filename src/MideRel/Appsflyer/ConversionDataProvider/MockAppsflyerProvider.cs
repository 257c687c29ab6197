/*
 * Provider that never contacts Appsflyer. RequestConversionData immediately raises
 * ResponseReceived with one of two fixed JSON payloads picked at random. Event tracking only
 * passes Logger.Log a message describing what would have been sent. Register and Unregister do
 * nothing because responses never pass through an AppsFlyerTrackerCallbacks component. Responses
 * are raised synchronously, so a caller must subscribe to ResponseReceived before calling
 * RequestConversionData.
 */
using System;
using System.Collections.Generic;
using AppsFlyerSDK;
using MideRel.Logs;
using UnityEngine;

namespace MideRel.Appsflyer.ConversionDataProvider
{
    public class MockAppsflyerProvider : IAppsFlyerProvider
    {
        private const string FAKE_APPSFLYER_ID_PREFIX = "FakeAppsFlyerId:";
        private const string LOGGER_PREFIX = "MockAppsflyerDataProvider";
        
        // Simulates a full refferal data 
        private const string APPSFLYER_FULL_REFERRAL_EXAMPLE =
            "{\"af_message\":\"kakapipi\", \"af_tranid\":\"com.example.sampleapp_8a694a97-a334-49e3-861d-c01718162523\",\"media_source\":\"samplenetwork_int\",\"campaign\":\"android_us\",\"clickid\":\"u-f82e3c7c-99d5-4dba-87c1-52ac7ea5aac3_500_0.433253001457397822_362\",\"advertising_id\":\"00000000-0000-4000-8000-000000000001\",\"app-id\":\"com.example.sampleapp\",\"install_time\":\"2016-03-07 07:45:36\",\"af_status\":\"Non-organic\"}";
        
        // Simulates an organic install request
        private const string ORGANIC_APPSFLYER_RESPONSE =
            "{\"af_message\":\"organic install\",\"af_status\":\"Organic\"}";

        public event Action<AppsflyerConversionData> ResponseReceived;
        
        private readonly string[] _availableResponses = new string[]
        {
            APPSFLYER_FULL_REFERRAL_EXAMPLE,
            ORGANIC_APPSFLYER_RESPONSE
        };

        public void Register(AppsFlyerTrackerCallbacks appsflyerTrackerCallbacks)
        {
            
        }

        public void Unregister(AppsFlyerTrackerCallbacks appsflyerTrackerCallbacks)
        {
            
        }

        public string GetAppsFlyerId()
        {
            // Each call returns a new random GUID after the prefix; AppsflyerManager caches the
            // first one, so the id stays fixed for each manager.
            return FAKE_APPSFLYER_ID_PREFIX + Guid.NewGuid();
        }

        public void RequestConversionData()
        {
            // Error is left null, so every mock response counts as a success.
            var conversionData = new AppsflyerConversionData
            {
                RawConversionData = GetRandomResponse()
            };
            
            AnimationUtils.SafeInvoke(ResponseReceived, conversionData);
        }

        public void TrackRichEvent(string eventName, Dictionary<string, string> eventData)
        {
            string log = LOGGER_PREFIX + " Would have sent appsflyer rich event: " + eventName;
            
            // Each entry is appended on its own tab-indented line; for example, key "level" with
            // value "3" adds "\n\tlevel: 3".
            if (eventData != null)
            {
                foreach (var kvp in eventData)
                {
                    log += string.Format("\n\t{0}: {1}", kvp.Key, kvp.Value);
                }
            }
            
            Logger.Log(log);
        }

        public void TrackEvent(string eventName, string eventValue)
        {
            Logger.Log(LOGGER_PREFIX + " Would have sent appsflyer event: " + eventName + ", value: " + eventValue);
        }

        //
        // Private methods
        //

        private string GetRandomResponse()
        {
            // The upper bound of this int overload is exclusive, so the index is 0 or 1 for the
            // two-entry array.
            int index = UnityEngine.Random.Range(0, _availableResponses.Length);
            return _availableResponses[index];
        }
    }
}
