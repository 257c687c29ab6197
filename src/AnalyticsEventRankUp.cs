/*
 * Builds the rank-up analytics event, extending the base event data with the rank field.
 */
using System.Collections.Generic;

public class AnalyticsEventRankUp : AnalyticsEventBase
{
    public int rank;
    public override string EventName { get { return "Rank_Up"; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            // Add throws if the base data already contains a "Rank" key.
            result.Add("Rank", rank);
            return result;
        }
    }
}
