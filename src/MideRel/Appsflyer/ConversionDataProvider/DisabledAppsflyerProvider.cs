/*
 * Implements IAppsFlyerProvider with members that accept their arguments and do nothing, so code
 * written against the interface runs unchanged when this provider is chosen.
 */
using System;
using System.Collections.Generic;
using AppsFlyerSDK;

namespace MideRel.Appsflyer.ConversionDataProvider
{
    /// <summary>
    /// Does nothing: no id, no replies, no events sent.
    /// </summary>
    public class DisabledAppsflyerProvider : IAppsFlyerProvider
    {
        /// <summary>
        /// Both accessors drop the handler, so nothing is stored and the event can never be raised.
        /// </summary>
        public event Action<AppsflyerConversionData> ResponseReceived { add { } remove { } }

        public void Register(AppsFlyerTrackerCallbacks appsflyerTrackerCallbacks)
        {
        }

        public void Unregister(AppsFlyerTrackerCallbacks appsflyerTrackerCallbacks)
        {
        }

        public string GetAppsFlyerId()
        {
            return "";
        }

        public void RequestConversionData()
        {
        }

        public void TrackRichEvent(string eventName, Dictionary<string, string> eventData = null)
        {
        }

        public void TrackEvent(string eventName, string eventValue)
        {
        }
    }
}
