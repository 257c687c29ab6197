/// <summary>
/// Session-start event: only the shared fields, under the name "Session_Start".
/// </summary>
public class AnalyticsEventStartSession : AnalyticsEventBase
{
    public override string EventName { get { return "Session_Start"; } }
}
