/*
 * Egg-hatch event: the shared fields plus the egg type, whether it hatched in a game, and the
 * sticker id.
 */
using System.Collections.Generic;

public class AnalyticsEventEggHatch : AnalyticsEventBase
{
    public string EggType;
    public bool InGame;
    public int StickerId;
    public override string EventName { get { return AnalyticsEventTypes.EggHatch; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            result.Add("Egg_Type", EggType);
            // Sent as a bool value, not as text.
            result.Add("In_Game", InGame);
            result.Add("Sticker_Id", StickerId);
            return result;
        }
    }
}
