/*
 * Unity singleton that picks a conversion-data provider from its inspector flags, builds an
 * AppsflyerManager around it, and republishes successful attribution payloads through the static
 * GotAttributionData event. Initialize registers the callback before sending the request, so a
 * provider that answers synchronously still reaches OnAppsflyerCallback. When Disabled is set no
 * manager is created, so GetAppsFlyerID returns an empty string and SendEvent does nothing.
 */
using System;
using System.Collections.Generic;
using MideRel.Appsflyer.ConversionDataProvider;

namespace MideRel.Appsflyer
{
    public class AppsflyerExecuter : MonoSingleton<AppsflyerExecuter>
    {
        public bool Disabled;
        public string AppsflyerDeveloperKey;
        public string BundleId;
        public string AppleId;
        public bool Debug;
        public bool EnableUninstallTracking { get; set; }

        public bool Mock;

        private AppsflyerManager appsFlyerManager;
        private string _AttributionData;

        /// <summary>
        /// Static, so subscribers can attach without a reference to the instance.
        /// </summary>
        public static event Action<string> GotAttributionData;

        protected override void InternalInit()
        {
            Initialize();
        }

        public MideRel.Appsflyer.ConversionDataProvider.IAppsFlyerProvider GetAppsFlyerProvider(string appId)
        {
            // Disabled is checked before Mock, so setting both yields the disabled provider.
            if (Disabled)
            {
                return new DisabledAppsflyerProvider();
            }

            if (Mock)
            {
                return new MockAppsflyerProvider();
            }

            
            return new AndroidAppsflyerProvider(Debug, appId, AppsflyerDeveloperKey);
        }

        public void Initialize()
        {
            if (Disabled)
            {
                return;
            }
            // BundleId is what the provider receives as its appId.
            appsFlyerManager = new AppsflyerManager(GetAppsFlyerProvider(BundleId));

            appsFlyerManager.Initialize();
            appsFlyerManager.ProcessConversionData(OnAppsflyerCallback);
            appsFlyerManager.SendConversionDataRequest();
        }

        public string GetAppsFlyerID()
        {
            if (appsFlyerManager != null)
                return appsFlyerManager.AppsflyerId;

            return "";
        }

        public void SendEvent(string eventName, Dictionary<string, string> data)
        {
            if (appsFlyerManager == null)
                return;

            appsFlyerManager.TrackRichEvent(eventName, data);
        }

        //-------------------------------------------------------------

        private void OnAppsflyerCallback(AppsflyerConversionData appsflyerConversionData)
        {
            // Error responses are dropped here, so subscribers only ever receive raw payload
            // strings.
            if (appsflyerConversionData.IsError)
            {
                return;
            }

            AnimationUtils.SafeInvoke(GotAttributionData, appsflyerConversionData.RawConversionData);                
        }

        protected override void InternalOnDestroy()
        {
        }
    }
}
