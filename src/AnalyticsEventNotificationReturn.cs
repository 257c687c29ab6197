/*
 * Notification-return event: the shared fields plus DaysAfterPlaying and the message text.
 */
using System.Collections.Generic;

public class AnalyticsEventNotificationReturn : AnalyticsEventBase
{
    public int DaysAfterPlaying;
    public string Message;
    public override string EventName { get { return AnalyticsEventTypes.Notification; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            // An int count of days; when unset it goes out as 0.
            result.Add("Days_After_Playing", DaysAfterPlaying);
            result.Add("Message", Message);
            return result;
        }
    }
}
