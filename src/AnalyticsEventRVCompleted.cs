/*
 * RV-completed event: the shared fields plus the ad type and its trigger.
 */
using System.Collections.Generic;

public class AnalyticsEventRVCompleted : AnalyticsEventBase
{
    public string adType;
    public string TriggeredBy;
    public override string EventName { get { return AnalyticsEventTypes.RVCompleted; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            result.Add("Ad_Type", adType);
            // Has Triggered_By where the RV-shown event has Ad_Number.
            result.Add("Triggered_By", TriggeredBy);
            return result;
        }
    }
}
