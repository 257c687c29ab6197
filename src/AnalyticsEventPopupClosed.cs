/*
 * Popup-closed event: the shared fields plus what triggered it, the popup type and the action
 * taken on it.
 */
using System.Collections.Generic;

public class AnalyticsEventPopupClosed : AnalyticsEventBase
{
    public string TriggeredBy;
    public string PopupType;
    public string PopupActionTaken;
    public override string EventName { get { return AnalyticsEventTypes.PopupClosed; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            result.Add("Triggered_By", TriggeredBy);
            result.Add("Popup_Type", PopupType);
            // The one key this adds over the popup-opened event.
            result.Add("Popup_Action_Taken", PopupActionTaken);
            return result;
        }
    }
}
