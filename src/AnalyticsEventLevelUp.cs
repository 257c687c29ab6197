/*
 * Level-up event: the shared fields plus the level field under the key Level.
 */
using System.Collections.Generic;

public class AnalyticsEventLevelUp : AnalyticsEventBase
{
    public int level;
    public override string EventName { get { return AnalyticsEventTypes.LevelUp; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            // Separate from User_Level in base.Data.
            result.Add("Level", level);
            return result;
        }
    }
}
