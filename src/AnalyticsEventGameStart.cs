/*
 * Game-start event: only the game count is added to the shared fields.
 */
using System.Collections.Generic;

public class AnalyticsEventGameStart : AnalyticsEventBase
{
    public int GameCount;
    public override string EventName { get { return AnalyticsEventTypes.GameStart; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            // base.Data builds a new dictionary on each read, so adding here never changes an
            // earlier read's Data.
            result.Add("Game_Count", GameCount);
            return result;
        }
    }
}
