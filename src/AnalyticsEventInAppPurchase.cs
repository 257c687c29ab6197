/*
 * In-app purchase event: the shared fields plus the action, its trigger, the item and its price, a
 * user token and an error message.
 */
using System.Collections.Generic;

public class AnalyticsEventInAppPurchase : AnalyticsEventBase
{
    public string ActionType;
    public string TriggeredBy;
    public string ItemType;
    public decimal ItemPrice;
    public string UserToken;
    public string ErrorMessage;
    public override string EventName { get { return AnalyticsEventTypes.InApp; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            result.Add("Action_Type", ActionType);
            result.Add("Triggered_By", TriggeredBy);
            result.Add("Item_Type", ItemType);
            // ItemPrice is a decimal, so the price is passed without float rounding.
            result.Add("Item_Price", ItemPrice);
            result.Add("User_Token", UserToken);
            // When unset it is null, and the key is still added with a null value.
            result.Add("Error_Message", ErrorMessage);
            return result;
        }
    }
}
