using System.Collections.Generic;

/// <summary>
/// An analytics event: AnalyticsManager.SendEvent fills the shared fields and sends Data as the
/// event's properties. Subclasses add their own fields to base.Data.
/// </summary>
public abstract class AnalyticsEventBase
{
    public int UserLevel;
    public int EventID;
    public int SessionID;
    public string Version;
    public string IP;
    public string GameID;
    public string OS;
    public string ApplicationPlatrofm;
    public string UDID;
    public string IDFA;
    public int CoinsBalance;
    public int EnergyBalance;
    public int MaxEnergy;
    public int XpBalance;
    public int BestDig;
    public string AppsFlyerID;

    public abstract string EventName { get; }

    /// <summary>
    /// A new dictionary on every read, holding the shared fields.
    /// </summary>
    public virtual Dictionary<string, object> Data
    {
        get
        {
            return new Dictionary<string, object>
            {
                { "User_Level", UserLevel },
                { "Event_ID", EventID },
                { "Session_ID", SessionID },
                { "Version", Version },
                { "IP", IP },
                { "Game_ID", GameID },
                { "OS", OS },
                { "Platform", ApplicationPlatrofm },
                { "UDID", UDID },
                { "IDFA", IDFA },
                { "Coins_Balance", CoinsBalance },
                { "Energy_Balance", EnergyBalance },
                { "Max_Energy", MaxEnergy },
                { "Xp_Balance", XpBalance },
                { "Best_Dig", BestDig },
                { "AppsFlyer_ID", AppsFlyerID },
            };
        }
    }

    /// <summary>
    /// The event as AnalyticsManager.SendEvent serializes it, without the guid.
    /// </summary>
    public Dictionary<string, object> GetData()
    {
        return new Dictionary<string, object> { { "event", EventName }, { "properties", Data } };
    }
}
