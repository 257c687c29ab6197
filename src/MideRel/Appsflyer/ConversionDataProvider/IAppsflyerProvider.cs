/*
 * Wraps the AppsFlyer SDK. Callers register tracker callbacks, request conversion data, which
 * ResponseReceived delivers as AppsflyerConversionData, and send plain or dictionary events.
 */
using System;
using System.Collections.Generic;
using AppsFlyerSDK;

namespace MideRel.Appsflyer.ConversionDataProvider
{
    public interface IAppsFlyerProvider{
        event Action<AppsflyerConversionData> ResponseReceived;
        
        void Register(AppsFlyerTrackerCallbacks appsflyerTrackerCallbacks);
        
        void Unregister(AppsFlyerTrackerCallbacks appsflyerTrackerCallbacks);
				
        string GetAppsFlyerId();

		void RequestConversionData();

        /// <summary>
        /// eventData may be left out, and it then defaults to null.
        /// </summary>
        void TrackRichEvent(string eventName, Dictionary<string, string> eventData = null);
        
        void TrackEvent(string eventName, string eventValue);

      
    }
}
