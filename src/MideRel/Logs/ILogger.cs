/*
 * Contract for leveled logging; UnityLogger prefixes each line and formats any args into it.
 */
namespace MideRel.Logs
{
    public interface ILogger
    {
        void Log(string message, LogLevelType level = LogLevelType.Log, params object[] args);
    }
}
