/*
 * Egg-collected event: base.Data's shared fields plus the egg type, the result and the game
 * number.
 */
using System.Collections.Generic;

public class AnalyticsEventEggCollected : AnalyticsEventBase
{
    public string EggType;
    public string Result;
    public int GameNumber;
    public override string EventName { get { return AnalyticsEventTypes.EggCollected; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            result.Add("Egg_Type", EggType);
            result.Add("Result", Result);
            // An int field, so an unset GameNumber is sent as 0.
            result.Add("Game_Number", GameNumber);
            return result;
        }
    }
}
