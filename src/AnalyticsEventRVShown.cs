/*
 * RV-shown event, with the same keys as the ad-shown and ad-click events: Ad_Type and Ad_Number
 * over the shared fields.
 */
using System.Collections.Generic;

public class AnalyticsEventRVShown : AnalyticsEventBase
{
    public string adType;
    public int adNumber;
    public override string EventName { get { return AnalyticsEventTypes.RVShown; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            result.Add("Ad_Type", adType);
            result.Add("Ad_Number", adNumber);
            return result;
        }
    }
}
