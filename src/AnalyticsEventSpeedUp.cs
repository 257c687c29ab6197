/*
 * Speed-up event: the shared fields plus a coin count, the egg type and whether it happened in a
 * game.
 */
using System.Collections.Generic;

public class AnalyticsEventSpeedUp : AnalyticsEventBase
{
    public int Coins;
    public string EggType;
    public bool InGame;
    public override string EventName { get { return AnalyticsEventTypes.SpeedUP; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            // This Coins sits beside Coins_Balance in the same dictionary.
            result.Add("Coins", Coins);
            result.Add("Egg_Type", EggType);
            result.Add("In_Game", InGame);
            return result;
        }
    }
}
