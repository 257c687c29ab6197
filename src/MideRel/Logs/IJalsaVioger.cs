namespace MideRel.Logs
{
    public interface IJalsaVioger
    {
        void Log(string message, LogLevelType level = LogLevelType.Log, params object[] args);
    }
}
