/*
 * Coins-collected event: the shared fields plus Closed and the amount collected.
 */
using System.Collections.Generic;

public class AnalyticsEventCoinsCollected : AnalyticsEventBase
{
    public string Closed;
    public float CoinsCollected;
    public override string EventName { get { return AnalyticsEventTypes.CoinsCollected; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            result.Add("Closed", Closed);
            // A float, so it keeps fractions that the int Coins_Balance cannot.
            result.Add("Coins_Collected", CoinsCollected);
            return result;
        }
    }
}
