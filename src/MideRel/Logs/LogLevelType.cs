/*
 * Severity levels; UnityLogger sends Warning and Error to Unity's matching calls, others to
 * Debug.Log.
 */
namespace MideRel.Logs
{
    public enum LogLevelType
    {
        Log,
        Warning,
        Error,
    }
}
