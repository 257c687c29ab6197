/*
 * Exposes static Traceback calls for Unity that forward to a Java class through
 * AndroidJavaClass.CallStatic, plus a SoomlaConfig holder for start-up options. Every public
 * overload of Initialize and InitializeWithUserId ends in one private Initialize taking all seven
 * options, which registers the singleton, turns off native debug logging and passes the current
 * Unity activity with the options to the native initialize. Each native call sits between
 * AndroidJNI.PushLocalFrame(100) and PopLocalFrame so the JNI local references made inside it are
 * freed together. Tag lists are turned into one string before crossing to Java.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Soomla.Traceback.Singletons;

namespace Soomla.Traceback
{
    /// <summary>
    /// Defaults: no user id, test mode off, and advertising id collection, version validation and
    /// attribution sending all on.
    /// </summary>
    public class SoomlaConfig {
        public SoomlaConfig()
        {
        	this.userId = null;
        	this.testMode = false;
        	this.collectAdvertisingId = true;
        	this.validateVersions = true;
        	this.userIdSet = false;
            this.sendAttributionData = true;
        }
        
        public string UserId {
        	get { return userId; }
			set { 
				// Any assignment, even of null, marks the id as set, and Initialize forwards that
				// flag alongside the id.
				this.userIdSet = true;
				this.userId = value;
			}
       	}
       
       	private string userId;

       	/// <summary>
       	/// Internal and read-only, read by Initialize(appKey, soomlaConfig).
       	/// </summary>
       	internal bool UserIdSet {
       		get {return userIdSet;}
       	}

		private bool userIdSet;

       	public bool TestMode {
       		get { return testMode; }
            set { this.testMode = value; }
       	}
        private bool testMode;

       	public bool CollectAdvertisingId {
       		get { return collectAdvertisingId; }
            set { this.collectAdvertisingId = value; }
       	}
        private bool collectAdvertisingId;

       	public bool ValidateVersions {
       		get { return validateVersions; }
        	set { this.validateVersions = value; }
       	}
        private bool validateVersions;

        public bool SendAttributionData {
            get { return sendAttributionData; }
            set { this.sendAttributionData = value; }
        }
        private bool sendAttributionData;
    }
    
	/// <summary>
	/// This class is responsible for the traceback infrastructure.
	/// Use this class to initialize Traceback.
	/// (Soomla Traceback must be initialized in order to work with the Traceback services).
	/// </summary>
	public class SoomlaTraceback : CodeGeneratedSingleton<SoomlaTraceback>
	{		
        private const string TAG = "SOOMLA Traceback"; //used for Log messages
        private const bool DEBUG = false;

        protected override bool DontDestroySingleton {
            get {
                return true;
            }
        }

        protected override void InitAfterRegisteringAsSingleInstance() {
            base.InitAfterRegisteringAsSingleInstance();
        }

        /// <summary>
        /// Initialize all of traceback's components.
        /// </summary>
        public static void Initialize(string appKey) {
            // Chain with defaults: Initialize(key) calls (key, false), then (key, false, true),
            // then the private overload with userId null, userIdSet false, testMode false,
            // validateVersions true, collectAdvertisingId true and sendAttributionData true.
            SoomlaTraceback.Initialize(appKey, false);
        }

        [Obsolete("Initialize(string appKey, bool testMode) is deprecated, please use Initialize(string appKey, SoomlaConfig soomlaConfig) instead.")]
        public static void Initialize(string appKey, bool testMode) {
            SoomlaTraceback.Initialize(appKey, testMode, true);
        }
		
        [Obsolete("Initialize(string appKey, bool testMode, bool validateVersions) is deprecated, please use Initialize(string appKey, SoomlaConfig soomlaConfig) instead.")]
        public static void Initialize(string appKey, bool testMode, bool validateVersions) {
            SoomlaTraceback.Initialize(appKey, null, false, testMode, validateVersions, true, true);
        }
        
        [Obsolete("InitializeWithUserId(string appKey, string userId) is deprecated, please use InitializeWithUserId(string appKey, SoomlaConfig soomlaConfig) instead.")]
        public static void InitializeWithUserId(string appKey, string userId) {
            SoomlaTraceback.InitializeWithUserId(appKey, userId, false);
        }

        [Obsolete("InitializeWithUserId(string appKey, string userId, bool testMode) is deprecated, please use InitializeWithUserId(string appKey, SoomlaConfig soomlaConfig) instead.")]
        public static void InitializeWithUserId(string appKey, string userId, bool testMode) {
            SoomlaTraceback.InitializeWithUserId(appKey, userId, testMode, true);
        }
		
        [Obsolete("InitializeWithUserId(string appKey, string userId, bool testMode) is deprecated, please use InitializeWithUserId(string appKey, SoomlaConfig soomlaConfig, bool validateVersions) instead.")]
        public static void InitializeWithUserId(string appKey, string userId, bool testMode, bool validateVersions) {
            // userIdSet is passed as true even when userId is null, unlike the plain Initialize
            // overloads.
            SoomlaTraceback.Initialize(appKey, userId, true, testMode, validateVersions, true, true);
        }

        /************************************* NEW VARIANES *************************/
        public static void Initialize(string appKey, SoomlaConfig soomlaConfig) {
            // A null soomlaConfig throws NullReferenceException at the first property read, before
            // any native call.
            SoomlaTraceback.Initialize(appKey
                                       ,soomlaConfig.UserId
                                       ,soomlaConfig.UserIdSet
                                       ,soomlaConfig.TestMode
                                       ,soomlaConfig.ValidateVersions
                                       ,soomlaConfig.CollectAdvertisingId
                                       ,soomlaConfig.SendAttributionData);
        }

        /// <summary>
        /// Steps run in a fixed order: the singleton is fetched first, native debug logging is
        /// switched off, and only then does the native initialize run.
        /// </summary>
        private static void Initialize(string appKey, string userId, bool userIdSet, bool testMode, bool validateVersions, bool collectAdvertisingId, bool sendAttributionData) {
            //init singleton
            SoomlaTraceback instance = SoomlaTraceback.GetSynchronousCodeGeneratedInstance();
            
            //init native module
            AndroidJNI.PushLocalFrame(100);
            using(AndroidJavaClass logUtils = new AndroidJavaClass ("com.soomla.traceback.LogUtils")) {
                // Sets the Java static logDebug to false on every initialize, whatever testMode
                // is.
                logUtils.SetStatic<bool>("logDebug", false);
            }
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
            
            // Goes through TracebackUtils.LogDebug, so it prints only in debug builds, or when
            // reading the build type throws.
            TracebackUtils.LogDebug(TAG, "SOOMLA/UNITY Initializing Traceback");
            
            AndroidJNI.PushLocalFrame(100);
            using(AndroidJavaClass aj = new AndroidJavaClass ("com.soomla.traceback.unity.SoomlaTraceback")) {
                
                // The current activity is read from UnityPlayer's static currentActivity field and
                // passed as the first argument.
                AndroidJavaObject unityActivity = 
                    new AndroidJavaClass("com.unity3d.player.UnityPlayer").
                        GetStatic<AndroidJavaObject>("currentActivity");
                
                // Arguments are matched by position to the Java method, so their order must stay
                // in step with the Java signature.
                aj.CallStatic("initialize", 
                	unityActivity, 
                	appKey,
                	userId,
                	userIdSet,
                	testMode,
                	validateVersions,
                	collectAdvertisingId,
                    sendAttributionData);
            }
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
        }

        public static void ChangeUserId(String userId) {
            // Like the other native calls: push a frame of 100 local references, call one static
            // Java method, dispose the class, then pop the frame.
            AndroidJNI.PushLocalFrame(100);
            using (AndroidJavaClass aj = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback"))
            {
                aj.CallStatic("changeUserId", userId);
            }
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
        }

        public static void AddExtraUserId(String userId) {
            AndroidJNI.PushLocalFrame(100);
            using (AndroidJavaClass aj = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback"))
            {
                aj.CallStatic("addExtraUserId", userId);
            }            
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
        }

        public static void SetUserConsent(bool userConsent) {
            AndroidJNI.PushLocalFrame(100);
            using (AndroidJavaClass aj = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback"))
            {
                aj.CallStatic("setUserConsent", userConsent);
            }            
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
        }

		public static void AddTags(List <String> tags) {
			AndroidJNI.PushLocalFrame(100);
			using(AndroidJavaClass aj = new AndroidJavaClass ("com.soomla.traceback.unity.SoomlaTraceback")) {
				// Tags go across as one string from jsonStringFromList; a null or empty list sends
				// an empty string rather than any JSON text.
				aj.CallStatic("addTags", jsonStringFromList(tags));
			}			
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}

		public static void RemoveTags(List <String> tags) {
			AndroidJNI.PushLocalFrame(100);
			using(AndroidJavaClass aj = new AndroidJavaClass ("com.soomla.traceback.unity.SoomlaTraceback")) {
				// Uses the same encoding as AddTags, so removal receives the same string shape.
				aj.CallStatic("removeTags", jsonStringFromList(tags));
			}			
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}

        public static void OnInAppPurchaseCompleted(String itemId, double amount, String currency) {
            AndroidJNI.PushLocalFrame(100);
            using (AndroidJavaClass aj = new AndroidJavaClass("com.soomla.traceback.unity.SoomlaTraceback"))
            {
                // The amount goes as a double and the currency as given, with no format check
                // here.
                aj.CallStatic("onInAppPurchaseCompleted", itemId, amount, currency);
            }            
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
        }  

        private static String jsonStringFromList(List <String> list) {
        	// Null and empty lists both short-circuit to "", so no JSONObject is built.
        	if (list == null || list.Count == 0) {
        		return "";
        	}

        	// Each tag is added in list order through JSONObject.Add, and the object's ToString
        	// text is returned.
        	JSONObject jsonArray = new JSONObject();
        	foreach (String tag in list) {
        		jsonArray.Add(tag);
        	}
        	return jsonArray.ToString();
        }
	}
}
