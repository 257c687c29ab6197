/*
 * Static hub that turns game happenings into analytics events. Each Send method fills an event
 * object, and SendEvent stamps it with shared session, device and balance fields. SendEvent then
 * wraps it in JSON with a fresh GUID, Base64-encodes it and hands the bytes to
 * AnalyticsEventSender; ad events are also mirrored to AppsFlyer when that client exists. Init
 * must run first, since it sets the device fields, session number and game ID and sends the
 * session start. SendSessionEndEvent marks a pause time, and CheckIsSessionEnd rolls over to a new
 * session through PromoteSession once the pause is long enough.
 */
using System;
using System.Net;
using System.Collections.Generic;
using UnityEngine;
using MideRel.Appsflyer;
using Newtonsoft.Json;

/// <summary>
/// Analytics manager.
/// use this class to send events on every important happening in game.
/// the manager will assistant with wrapping the event with all additional data needed
/// and sent it throug another analytics task manager 	
/// </summary>
public static class AnalyticsManager {
	/// <summary>
	/// Pause length in seconds at which CheckIsSessionEnd treats the session as over; the check
	/// uses &gt;=, so a pause of exactly 120 seconds counts.
	/// </summary>
	public static readonly int MaxSecondsSessionPause = 120;
	
	//game  id, spetial for sigularity
	static string _gameID;
	/// <summary>
	/// Inits the server with minimal parameters.
	/// </summary>
	/// <param name="gameID">Game ID.</param>
	public static void Init (string gameID) {
		
		// Per-session counters start at zero before the session start event is sent, so that event
		// gets EventID 0.
		_eventNumber = 0;
		_interstitialNumber = 0;
		_rvNumber = 0;
		_popupNumber = 0;
		// The session number persists across launches: a stored 4 becomes 5 here and is written
		// back, and a first launch with nothing stored gives 1.
		_sessionNumber = PlayerPrefs.GetInt("SessionNumber", 0) + 1;
		PlayerPrefs.SetInt("SessionNumber",_sessionNumber);
		_UDID = SystemInfo.deviceUniqueIdentifier;
		_applicationPlatform = Application.platform.ToString ();
		_OS = SystemInfo.operatingSystem;
		_version = Application.version;
		//GetIP
		IPHostEntry host;
		// The last address in the resolved list is reported as the IP. This is a synchronous DNS
		// lookup during startup; offline, when it fails or resolves nothing, the IP stays empty.
		try
		{
			host = Dns.GetHostEntry(Dns.GetHostName());
			_ip = host.AddressList[host.AddressList.Length-1].ToString();
		}
		catch (Exception)
		{
			_ip = "";
		}
		_IDFA =  MideRel.PriteRix.PriteRixUtil.GetAdvertisingIdentifier(); 
		_gameID = gameID;
		// Attribution data arriving later from AppsFlyer is forwarded as a player attribution
		// event.
		AppsflyerExecuter.GotAttributionData += SendAttributionDataEvent;
		// Sent last so the event already carries the device fields, game ID and session number set
		// above.
		SendSessionStartEvent ();
	}

   

	/// <summary>
	/// In-app events take TriggeredBy from _LastIAPPopupTrigger, which is set by
	/// SendPopupOpenedEvent or SetLastIapTrigger, so one of those should be called first for
	/// correct attribution.
	/// </summary>
	public static void SendInAppOpen(string product)
	{
		var Event = new AnalyticsEventInAppPurchase();
		Event.ActionType = "Open" ;
		Event.TriggeredBy = _LastIAPPopupTrigger;
		Event.ItemType = product;
		SendEvent (Event);
	}

	public static void SendInAppFailed(string product, string reason)
	{
		var Event = new AnalyticsEventInAppPurchase();
		Event.ActionType = "Failed";
		Event.ErrorMessage = reason;
		Event.TriggeredBy = _LastIAPPopupTrigger;
		Event.ItemType = product;
		SendEvent (Event);
	}

	public static void SendInAppCompleted(PurchaseData data)
	{
		var Event = new AnalyticsEventInAppPurchase();
		Event.ActionType = "Succsess";
		Event.ItemPrice = data.ItemPrice;
		Event.TriggeredBy = _LastIAPPopupTrigger;
		Event.ItemType = data.ItemType;
		Event.TriggeredBy = _LastIAPPopupTrigger;
		Event.UserToken = data.UserToken;
		Event.ErrorMessage = data.ErrorMessage;
		SendEvent (Event);
	}

	static int _playerLevel; 
	//event number with relation to session number.
	//when starting a new session start again to count events
	static int _eventNumber;
	//how many popup added for this session
	static int _popupNumber ;
	//how many interstitials were shown this session
	static int _interstitialNumber;
	//how many rewarded video were played
	static int _rvNumber;
	//playerID from google games
	static string _playerId;
	//sessoion length in seconds ;
	static int _sessionLength;
	//number of sessions in a devise
	static int _sessionNumber;



	//user IP
	static string _ip;
	//unique device ID
	static string _UDID;
	//original IDFA
	static string _IDFA;
	//platform of device (android or IOS)
	static string _applicationPlatform;
	//version number of the game
	static string _version;
	//device operating system (lollipop, or mash mellow)
	static string _OS;
	//time when user leave the game and see its minimized
	static DateTime _sessionEndDate;
	//trigger of last popup 
	static string _LastIAPPopupTrigger; 
	static string _appsFlyerId;
	public static int GameCount = 0;



	/// <summary>
	/// Realtime timestamp of the last session start; SendSessionEndEvent subtracts it to get the
	/// session length.
	/// </summary>
	static float startTime;


	/// <summary>
	/// Example: the session ended at 12:00:00 and this runs at 12:02:00, giving 120 seconds, so the
	/// session is promoted and true is returned; at 12:01:59 it returns false. While
	/// _sessionEndDate is MinValue, as PromoteSession leaves it, the result is false.
	/// </summary>
	public static bool CheckIsSessionEnd(){
		if (_sessionEndDate != DateTime.MinValue && (DateTime.Now - _sessionEndDate).TotalSeconds >= MaxSecondsSessionPause) {
			PromoteSession ();
			return true;
		}
		return false;
	}

	public static void SendPopupOpenedEvent (string triggeredBy ,string popupType)	{
		// Remembered so that later in-app purchase events are attributed to this popup.
		_LastIAPPopupTrigger = triggeredBy;
		var Event = new AnalyticsEventPopupOpened ();
		Event.TriggeredBy = triggeredBy;
		Event.PopupType = popupType;
		SendEvent (Event);
	}
		
	public static void SendEggCollected(string typeName ,string result ,int gameNum)	{
		Debug.Log ("SendEggCollected " + typeName);
		var Event = new AnalyticsEventEggCollected ();
		Event.EggType = typeName;
		Event.Result = result;
		// GameNumber comes from the static GameCount field, not from the gameNum argument.
		Event.GameNumber = GameCount;
		SendEvent (Event);
	}

	public static void SendEggHatch(string typeName ,int id, bool inGame)	{
		Debug.Log ("SendEggHatch " + typeName);
		var Event = new AnalyticsEventEggHatch ();
		Event.EggType = typeName;
		Event.InGame = inGame;
		Event.StickerId = id;
		SendEvent (Event);
	}

	public static void SendSpeedUp(string typeName , int coins, bool inGame)	{
		var Event = new AnalyticsEventSpeedUp ();
		Event.Coins = coins;
		Event.EggType = typeName;
		Event.InGame = inGame;
		SendEvent (Event);
	}

	public static void SendEnergyUpdate(int energyGot , string triggeredBy){
		Debug.Log("SendEnergyUpdate  " + energyGot + "  " + triggeredBy);
		var Event = new AnalyticsEventEnergyUpdate ();
		Event.Amount = energyGot;
		Event.TriggeredBy = triggeredBy;
		SendEvent (Event);
	}

	public static void SendPopupClosedEvent (string triggeredBy ,string popupType , string action = "")	{
		var Event = new AnalyticsEventPopupClosed ();
		Event.TriggeredBy = triggeredBy;
		Event.PopupType = popupType;
		Event.PopupActionTaken = action;
		// The popup counter rises only when a popup closes, not when it opens.
		_popupNumber ++;
		SendEvent (Event);
	}

	public static void SendNotificationReturnEvent(int days ,string text)	{
		var Event = new AnalyticsEventNotificationReturn ();
		Event.DaysAfterPlaying = days;
		Event.Message = text;
		SendEvent (Event);
	}

	public static void SendAttributionDataEvent(string data)	{
		var Event = new AnalyticsEventPlayerAttribution ();
		Event.RawData = data;
		SendEvent (Event);
	}

	public static void SendAdShownEvent() {
		var Event = new AnalyticsEventAdShown ();
		Event.adType = AdTypes.interstitial.ToString();
		// Incremented before use, so the first interstitial of a session is reported as number 1,
		// and the AppsFlyer event name becomes the enum name followed by " Shown".
		_interstitialNumber ++;
		Event.adNumber = _interstitialNumber;
		Debug.Log("SendAdShownEvent");
		SendEvent (Event);
		var client = MonoSingleton<AppsflyerExecuter>.instance;
		if(client != null)
		{
			var values = new Dictionary<string, string>();
			values.Add("Interstitial_Number",_interstitialNumber.ToString() );
			values.Add("Player_Level", _playerLevel.ToString() );
			client.SendEvent(Event.adType+" Shown", values);
		}
	}

	public static void SendAdClickedEvent() {
		var Event = new AnalyticsEventAdClicked ();
		Event.adType = AdTypes.interstitial.ToString();
		// Not incremented here: a click is reported with the number of the most recently shown
		// interstitial.
		Event.adNumber = _interstitialNumber;
		SendEvent (Event);
		var client = MonoSingleton<AppsflyerExecuter>.instance;
		if(client != null)
		{
			var values = new Dictionary<string, string>();
			values.Add("Interstitial_Number", _interstitialNumber.ToString());
			values.Add("Player_Level", _playerLevel.ToString() );
			client.SendEvent(Event.adType+"_clicked", values);
		}
	}
		

	public static void SetLastIapTrigger(string trigger)	{
		_LastIAPPopupTrigger = trigger;
	}
	static string _lastRVTrigger;


	public static void SetLastRVTrigger(string trigger){
		_lastRVTrigger = trigger;
	}

	public static void SendRVShownEvent() {
		Debug.Log ("SendRVShownEvent");
		var Event = new AnalyticsEventRVShown ();
		// The ad type reported here is the stored RV trigger, which also becomes the prefix of the
		// AppsFlyer event name.
		Event.adType = _lastRVTrigger;
		_rvNumber ++;
		Event.adNumber = _rvNumber;
		SendEvent (Event);
		var client = MonoSingleton<AppsflyerExecuter>.instance;
		if(client != null)
		{
			var values = new Dictionary<string, string>();
			values.Add("RV_Number", _rvNumber.ToString());
			values.Add("Player_Level",_playerLevel.ToString() );
			client.SendEvent(Event.adType+"_shown", values);
		}
	}

	public static void SendRVCompletedEvent() {
		Debug.Log ("SendRVCompletedEvent");
		var Event = new AnalyticsEventRVCompleted ();
		Event.adType = AdTypes.rewarded_video.ToString();
		Event.TriggeredBy = _lastRVTrigger;
		// Cleared after copying, so a later completion with no new SetLastRVTrigger call reports
		// an empty trigger.
		_lastRVTrigger = "";
		SendEvent (Event);
		var client = MonoSingleton<AppsflyerExecuter>.instance;
		if(client != null)
		{
			var values = new Dictionary<string, string>();
			values.Add("RV_Number", _rvNumber.ToString());
			values.Add("Player_Level", _playerLevel.ToString() );
			client.SendEvent(Event.adType+"_completed", values);
		}
	}
	public static void SendTutorialEnd(string whenFinished)	{
		Debug.Log ("SendTutorialEnd " + whenFinished);
		var Event = new AnalyticsEventTutorialEnd ();
		Event.WhenUserFinished = whenFinished;
		SendEvent (Event);
	}


	public static void SendLevelUpEvent(int level) {
		// Stored so that AppsFlyer ad events report this level as Player_Level.
		_playerLevel = level;
		var Event = new AnalyticsEventLevelUp ();
		Event.level = level;
		SendEvent (Event);
	}

	public static void SendSessionStartEvent() {
		// Resets the start time that SendSessionEndEvent later subtracts from.
		startTime = Time.realtimeSinceStartup;
		var Event = new AnalyticsEventStartSession ();
		SendEvent (Event);
	}

	public static void SendCoinsCollectedEvent(float coins ,string closed){
		var Event = new AnalyticsEventCoinsCollected ();
		Event.Closed = closed;
		Event.CoinsCollected = coins;
		SendEvent (Event);
	}

	public static void PromoteSession(float waitTime = 0){
		// Clearing the end date keeps CheckIsSessionEnd from firing again until the next
		// SendSessionEndEvent. startTime and the start event are left to SendSessionStartEvent.
		_sessionEndDate = DateTime.MinValue;
		_eventNumber = 0;
		_interstitialNumber = 0;
		_rvNumber = 0;
		// Same persisted increment as in Init: a stored 5 becomes 6.
		_sessionNumber = PlayerPrefs.GetInt("SessionNumber", 0) + 1;
		PlayerPrefs.SetInt("SessionNumber",_sessionNumber);
	}

	public static void SendSessionEndEvent(float waitTime = 0) {
		// Recorded so that CheckIsSessionEnd can measure the pause that follows.
		_sessionEndDate = DateTime.Now;
		// waitTime is subtracted from elapsed realtime: a session started at 10.0 and ending at
		// 310.6 with waitTime 5 gives 295.6, which rounds to 296 seconds.
		int length = Mathf.RoundToInt(Time.realtimeSinceStartup - startTime - waitTime);
		var Event = new AnalyticsEventEndSession ();
		Event.SessionLength = length;
		// Attaches the dictionary last given to SetStickers, or null if none was set.
		Event.SetStickers(_stickers);
		Debug.Log(JsonConvert.SerializeObject(Event.GetData()));
		SendEvent (Event);
	}


	public static void SendInGamePurchaseEvent(string itemID ,Dictionary<string, float> itemPrice , string itemType) {
		Debug.Log ("SendInGamePurchaseEvent " + itemPrice);
		var Event = new AnalyticsEventInGamePurchase ();
		Event.ItemPrice = itemPrice;
		Event.TypeID = itemID;
		Event.ItemType = itemType;
		SendEvent (Event);
	}

	public static void SendGameStart() {
		Debug.Log ("SendGameStart ");
		var Event = new AnalyticsEventGameStart ();
		// The event reports the static GameCount, while the separate persisted GameCount key in
		// PlayerPrefs is incremented below.
		Event.GameCount = GameCount;
		int gameCount = PlayerPrefs.GetInt("GameCount");
		gameCount++;
		PlayerPrefs.SetInt("GameCount",gameCount);
		SendEvent (Event);
	}
		
	public static void SendGameEnd(string triggeredBy , GameData data)	{
		Debug.Log ("SendGameEnd " + triggeredBy);
		var Event = new AnalyticsEventGameEnd ();
		Event.gameData = data;
		Event.GameNumber = GameCount;
		Event.TriggeredBy = triggeredBy;
		SendEvent (Event);
	}

	static float _coinsBalance;

	public static void SetCoinBalance(float coins)	{
		_coinsBalance = coins;
	}

	static Dictionary<string, object> _stickers;
	public static void SetStickers(Dictionary<string,object> typeStickers) {
		_stickers = typeStickers;
	}

	public static void SendOutOfMoves() {
		Debug.Log ("SendOutOfMoves");
		var Event = new AnlalyticsEventOutOfMoves ();
		SendEvent (Event);
	}

	public static void SendOverLine() {
		Debug.Log ("SendOverLine");
		var Event = new AnlalyticsEventOverLine ();
		SendEvent (Event);
	}

	//send an event through the analytics sender
	public static void SendEvent (AnalyticsEventBase analyticsEvent){
		// Without an AnalyticsEventSender instance the event is dropped before it uses up an event
		// number.
		if(!MonoSingleton<AnalyticsEventSender>.instance)
		{
			return;
		}
		analyticsEvent.UserLevel = PlayerPrefs.GetInt("Level");
		// Post-increment: the event gets the current number and then the counter advances, so
		// numbers run 0, 1, 2 and so on within a session.
		analyticsEvent.EventID = _eventNumber++;
		analyticsEvent.SessionID = _sessionNumber;
		analyticsEvent.Version= _version;
		analyticsEvent.IP= _ip;
		analyticsEvent.GameID= _gameID;
		analyticsEvent.OS= _OS;
		analyticsEvent.ApplicationPlatrofm = _applicationPlatform;
		analyticsEvent.UDID = _UDID;
		analyticsEvent.IDFA = _IDFA;
		analyticsEvent.CoinsBalance = PlayerPrefs.GetInt("Coins");
		// Energy balance and max energy are set only when the config, its energy system and its
		// energy object all exist; otherwise they keep the event's defaults.
		if(Config.Instance != null && Config.Instance.energySystem != null && Config.Instance.energySystem.Energy != null) {
			analyticsEvent.EnergyBalance = Config.Instance.energySystem.Energy.Energy;
			analyticsEvent.MaxEnergy = Config.Instance.gameSettings.MaxEnergy;
		}
		analyticsEvent.XpBalance = PlayerPrefs.GetInt("Xp");
		analyticsEvent.BestDig = PlayerPrefs.GetInt("Depth");
		var client = MonoSingleton<AppsflyerExecuter>.instance;
		if(client != null)
		{
			analyticsEvent.AppsFlyerID =  client.GetAppsFlyerID();
		}

		//create a dictionary to hold the data
		var data = analyticsEvent.Data;
		var dict = new Dictionary<string, object>();
		dict.Add("event", analyticsEvent.EventName);
		dict.Add("properties", data);
		// A new GUID is generated on each call, so every payload sent carries its own identifier.
		dict.Add ("guid", Guid.NewGuid ().ToString());
		//serialize the data to json
		//and encode it with Base64
		var postData =JsonConvert.SerializeObject(dict);
		var base64PostData = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes (postData));
		// Base64 text is pure ASCII, so these bytes are exactly the Base64 characters.
		var byteData = System.Text.Encoding.ASCII.GetBytes(base64PostData);

		//pass the data to the analytics sender
		MonoSingleton<AnalyticsEventSender>.instance.SendEvent (byteData, null);
	}
}

/// <summary>
/// Marker events that only override EventName and add no properties of their own.
/// </summary>
public class AnlalyticsEventOutOfMoves : AnalyticsEventBase {
	public override string EventName {
		get { return "Out_Of_Moves"; }
	}
}

public class AnlalyticsEventOverLine : AnalyticsEventBase {
	public override string EventName {
		get { return "Over_Line"; }
	}
}
