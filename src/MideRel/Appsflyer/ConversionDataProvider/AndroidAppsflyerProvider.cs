using AppsFlyerSDK;

namespace MideRel.Appsflyer.ConversionDataProvider
{
    public class AndroidAppsflyerProvider : BaseAppsflyerProvider
    {
        private const string CALLBACKS_OBJECT_NAME = "AppsFlyerTrackerCallbacks";

        public AndroidAppsflyerProvider(bool debug, string appId, string devKey)
            : base(debug, appId, devKey)
        {
        }

        public override void RequestConversionData()
        {
            // The SDK answers through the callbacks object of this name, which AppsflyerManager
            // creates and Register hooks up.
            AppsFlyer.setIsDebug(IsDebug);
            AppsFlyer.setAppID(AppflyerAppName);
            AppsFlyer.init(AppsflyerDeveloperKey, CALLBACKS_OBJECT_NAME);
        }
    }
}
