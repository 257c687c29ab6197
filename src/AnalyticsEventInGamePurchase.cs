/*
 * In-game purchase event: the shared fields plus a price table, a type id and the item type.
 */
using System.Collections.Generic;

public class AnalyticsEventInGamePurchase : AnalyticsEventBase
{
    public Dictionary<string, float> ItemPrice;
    public string TypeID;
    public string ItemType;
    public override string EventName { get { return AnalyticsEventTypes.IngamePurchase; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            // The price is a dictionary of float amounts, nested as one value.
            result.Add("Item_Price", ItemPrice);
            result.Add("Type_ID", TypeID);
            result.Add("Item_Type", ItemType);
            return result;
        }
    }
}
