/*
 * Popup-opened event: the shared fields plus its trigger and the popup type.
 */
using System.Collections.Generic;

public class AnalyticsEventPopupOpened : AnalyticsEventBase
{
    public string TriggeredBy;
    public string PopupType;
    public override string EventName { get { return AnalyticsEventTypes.PopupOpened; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            result.Add("Triggered_By", TriggeredBy);
            // Same keys as the closed event, which also adds Popup_Action_Taken.
            result.Add("Popup_Type", PopupType);
            return result;
        }
    }
}
