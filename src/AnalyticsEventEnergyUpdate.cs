/*
 * Energy-update event: the shared fields plus the amount and what triggered it.
 */
using System.Collections.Generic;

public class AnalyticsEventEnergyUpdate : AnalyticsEventBase
{
    public int Amount;
    public string TriggeredBy;
    public override string EventName { get { return AnalyticsEventTypes.EnergyUpdate; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            // Sits beside Energy_Balance from base.Data in the same dictionary.
            result.Add("Amount", Amount);
            result.Add("Triggered_By", TriggeredBy);
            return result;
        }
    }
}
