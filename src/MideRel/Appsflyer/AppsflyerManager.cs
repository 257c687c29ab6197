/*
 * Wraps an IAppsFlyerProvider with an initialization guard, a lazily cached Appsflyer id, and a
 * one-shot cache of the latest conversion-data response. Initialize must run first: it creates a
 * persistent callbacks GameObject, hooks the provider's ResponseReceived to
 * OnConversionDataReceived and registers the callbacks component with the provider.
 * ProcessConversionData either answers at once from the cache or queues the callback. When a
 * response arrives it is cached, every queued callback runs once, and the queue is emptied.
 * SendConversionDataRequest clears the cache first, so callbacks added afterward wait for the new
 * response.
 */
using System;
using System.Collections.Generic;
using AppsFlyerSDK;
using MideRel.Appsflyer.ConversionDataProvider;

using MideRel.Logs;
using UnityEngine;


namespace MideRel.Appsflyer
{
    public class AppsflyerManager : IAppsflyerManager
    {
        public const string DEFAULT_LOGGER_PREFIX = "AppsflyerManager";
        private const string APPSFLYER_TRACKER_CALLBACKS_COMPONENT_NAME = "AppsFlyerTrackerCallbacks";

        private readonly ILogger _logger;

        private AppsFlyerTrackerCallbacks _appsflyerTrackerCallbacks;
        private readonly IAppsFlyerProvider _appsflyerProvider;

        private string _cachedAppsflyerId;
        private AppsflyerConversionData _cachedConversionData;

        private bool _isInitialized;

        /// <summary>
        /// Requires both a provider and a completed Initialize call.
        /// </summary>
        public bool IsInitialized => _appsflyerProvider != null && _isInitialized;
        public string AppsflyerId
        {
            get
            {
                // A null id from the provider is not cached, so the next read asks the provider
                // again.
                if (_cachedAppsflyerId == null)
                {
                    _cachedAppsflyerId = _appsflyerProvider.GetAppsFlyerId();
                }

                return _cachedAppsflyerId;
            }
        }

        private bool DidReceiveConversionData => _cachedConversionData != null;

        public AppsflyerManager(IAppsFlyerProvider appsflyerProvider)
            : this(appsflyerProvider, new UnityLogger(DEFAULT_LOGGER_PREFIX))
        {
        }

        /// <summary>
        /// Callbacks waiting for the next response; emptied after each delivery and on every
        /// Initialize.
        /// </summary>
        private List<Action<AppsflyerConversionData>> _conversionDataCallbacks = new List<Action<AppsflyerConversionData>>();

        public AppsflyerManager(IAppsFlyerProvider appsflyerProvider, ILogger logger)
        {
            _appsflyerProvider = appsflyerProvider;
            _logger = logger;
        }

        public void Initialize()
        {
            if (_appsflyerProvider == null)
            {
                throw new Exception("Cannot initialize with a null provider");
            }

            // Drops callbacks queued before a re-initialization.
            _conversionDataCallbacks.Clear();
            _appsflyerTrackerCallbacks = CreateAppsFlyerTrackerCallbacks();
            _appsflyerProvider.ResponseReceived += OnConversionDataReceived;
            _appsflyerProvider.Register(_appsflyerTrackerCallbacks);
            _isInitialized = true;
        }

        public void SendConversionDataRequest()
        {
            VerifyIsInitialized();
            _logger.Log("Requesting conversion data from appsflyer");
            ClearCachedConversionData();
            _appsflyerProvider.RequestConversionData();
        }

        public void ProcessConversionData(Action<AppsflyerConversionData> callback)
        {
            VerifyIsInitialized();
            // For example, a callback passed after a response arrived but before the next
            // SendConversionDataRequest runs at once with that cached response.
            if (DidReceiveConversionData)
            {
                callback(_cachedConversionData);
            }
            else
            {
                _conversionDataCallbacks.Add(callback);
            }
        }

        public void TrackRichEvent(string eventName, Dictionary<string, string> eventData = null)
        {
            VerifyIsInitialized();
            // Null event data becomes an empty dictionary before it reaches the provider.
            if (eventData == null)
            {
                eventData = new Dictionary<string, string>();
            }

            _appsflyerProvider.TrackRichEvent(eventName, eventData);
        }

        public void TrackEvent(string eventName, string eventValue)
        {
            _appsflyerProvider.TrackEvent(eventName, eventValue);
        }

        
        
        //
        // Private methods
        //

        private void ClearCachedConversionData()
        {
            _cachedConversionData = null;
        }

        private void OnConversionDataReceived(AppsflyerConversionData conversionData)
        {
            _logger.Log("Got conversion data response from appsflyer: {0}", LogLevelType.Log, conversionData);
            // Cached before the callbacks run, so a ProcessConversionData call made from inside a
            // callback is answered at once from the cache.
            _cachedConversionData = conversionData;
            foreach (var callback in _conversionDataCallbacks)
            {
                AnimationUtils.SafeInvoke(callback, conversionData);
            }

            _conversionDataCallbacks.Clear();
        }

        private void CleanUpPreviousAppsFlyerTrackerCallbacks()
        {
            // Destroys the GameObjects of every callbacks component found, so the one created next
            // replaces any left from an earlier Initialize.
            var previousGameObjects = UnityEngine.Object.FindObjectsOfType<AppsFlyerTrackerCallbacks>();
            foreach (var previousGameObject in previousGameObjects)
            {
                UnityEngine.Object.Destroy(previousGameObject.gameObject);
            }

            _appsflyerTrackerCallbacks = null;
        }

        private AppsFlyerTrackerCallbacks CreateAppsFlyerTrackerCallbacks()
        {
            CleanUpPreviousAppsFlyerTrackerCallbacks();
            
            var gameObject = new GameObject(APPSFLYER_TRACKER_CALLBACKS_COMPONENT_NAME);
            var appsflyerCallback = gameObject.AddComponent<AppsFlyerTrackerCallbacks>();
            // Keeps the callbacks object alive across scene loads so responses can still arrive
            // after a scene change.
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
            return appsflyerCallback;
        }

        private void VerifyIsInitialized()
        {
            if (_isInitialized)
            {
                return;
            }

            throw new Exception("Not initialized");
        }
        
    }
}
