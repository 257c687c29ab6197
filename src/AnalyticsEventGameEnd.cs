/*
 * Game-end event: the shared fields plus the game's GameData object, its number and the
 * TriggeredBy text.
 */
using System.Collections.Generic;

public class AnalyticsEventGameEnd : AnalyticsEventBase
{
    public GameData gameData;
    public int GameNumber;
    public string TriggeredBy;
    public override string EventName { get { return AnalyticsEventTypes.GameEnd; } }

    public override Dictionary<string, object> Data
    {
        get
        {
            var result = base.Data;
            // The GameData object goes in as one value, not broken into separate keys.
            result.Add("Game_Data", gameData);
            result.Add("Game_Number", GameNumber);
            result.Add("Triggered_By", TriggeredBy);
            return result;
        }
    }
}
