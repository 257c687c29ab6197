/*
 * Session-end event: the shared fields plus the session length and the sticker counts from
 * SetStickers.
 */
using System.Collections.Generic;

public class AnalyticsEventEndSession : AnalyticsEventBase
{
    public int SessionLength;
    private Dictionary<string, object> _stickers;
    public override string EventName { get { return "Session_End"; } }

    /// <summary>
    /// Sticker counts by rarity, as AnalyticsManager.SetStickers last received them.
    /// </summary>
    public void SetStickers(Dictionary<string, object> stickers)
    {
        // Holds the given dictionary, not a copy, so later changes to it show in Data.
        _stickers = stickers;
    }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            result.Add("Session_Length", SessionLength);
            // Null, and sent as null, until SetStickers runs.
            result.Add("Stickers", _stickers);
            return result;
        }
    }
}
