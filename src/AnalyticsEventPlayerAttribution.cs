/*
 * Attribution event: the shared fields plus RawData, passed on as one string.
 */
using System.Collections.Generic;

public class AnalyticsEventPlayerAttribution : AnalyticsEventBase
{
    public string RawData;
    public override string EventName { get { return AnalyticsEventTypes.PlayerAttribution; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            // Sits beside AppsFlyer_ID from base.Data.
            result.Add("Raw_Data", RawData);
            return result;
        }
    }
}
