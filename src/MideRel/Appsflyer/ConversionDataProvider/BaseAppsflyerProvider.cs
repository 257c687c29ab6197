/*
 * Shared base for providers backed by the AppsFlyer SDK. It forwards id lookups and event tracking
 * to the static AppsFlyer calls. It also turns the string success and error events of an
 * AppsFlyerTrackerCallbacks component into AppsflyerConversionData objects raised through
 * ResponseReceived. Subclasses only supply RequestConversionData, and the answer comes back later
 * through the handlers attached in Register.
 */
using System;
using System.Collections.Generic;
using AppsFlyerSDK;

namespace MideRel.Appsflyer.ConversionDataProvider
{
    public abstract class BaseAppsflyerProvider : IAppsFlyerProvider
    {
        protected readonly bool IsDebug;
        protected readonly string AppflyerAppName;
        protected readonly string AppsflyerDeveloperKey;
        
        public event Action<AppsflyerConversionData> ResponseReceived;

        public BaseAppsflyerProvider(bool isDebug, string appflyerAppName, string appsflyerDeveloperKey)
        {
            IsDebug = isDebug;
            AppflyerAppName = appflyerAppName;
            AppsflyerDeveloperKey = appsflyerDeveloperKey;
        }

        /// <summary>
        /// Unregister must be given the same component to detach these handlers.
        /// </summary>
        public void Register(AppsFlyerTrackerCallbacks appsflyerTrackerCallbacks)
        {
            appsflyerTrackerCallbacks.ConversionDataReceived += OnReceiveConversionData;
            appsflyerTrackerCallbacks.ConversionDataReceiveError += OnReceiveConversionDataError;
        }

        public void Unregister(AppsFlyerTrackerCallbacks appsflyerTrackerCallbacks)
        {
            appsflyerTrackerCallbacks.ConversionDataReceived -= OnReceiveConversionData;
            appsflyerTrackerCallbacks.ConversionDataReceiveError -= OnReceiveConversionDataError;
        }

        public string GetAppsFlyerId()
        {
            return AppsFlyer.getAppsFlyerId();
        }

        public void TrackRichEvent(string eventName, Dictionary<string, string> eventData = null)
        {
            // Null event data is replaced with an empty dictionary before calling the SDK.
            if (eventData == null)
            {
                eventData = new Dictionary<string, string>();
            }
            
            AppsFlyer.trackRichEvent(eventName, eventData);
        }

        public void TrackEvent(string eventName, string eventValue)
        {
            AppsFlyer.trackEvent(eventName, eventValue);
        }

        public abstract void RequestConversionData();

        private void OnReceiveConversionData(string rawConversionData)
        {
            // With no subscriber the response is discarded, not stored for later subscribers.
            if (ResponseReceived == null)
            {
                return;
            }

            // Success responses carry the raw string with a null Error, so IsError is false.
            var conversionData = new AppsflyerConversionData
            {
                RawConversionData = rawConversionData,
                Error = null
            };
            
            ResponseReceived(conversionData);
        }

        private void OnReceiveConversionDataError(string error)
        {
            if (ResponseReceived == null)
            {
                return;
            }

            // Error responses carry only the error text, with RawConversionData null.
            var conversionData = new AppsflyerConversionData
            {
                RawConversionData = null,
                Error = error
            };
            
            ResponseReceived(conversionData);
        }
    }
}
