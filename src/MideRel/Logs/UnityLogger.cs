using UnityEngine;

namespace MideRel.Logs
{
    /// <summary>
    /// Logs through Unity's Debug, each line led by the prefix; with args the message is a
    /// string.Format pattern.
    /// </summary>
    public class UnityLogger : ILogger
    {
        private readonly string _prefix;

        public UnityLogger(string prefix)
        {
            _prefix = prefix;
        }

        public void Log(string message, LogLevelType level = LogLevelType.Log, params object[] args)
        {
            var text = "[" + _prefix + "] " + (args.Length > 0 ? string.Format(message, args) : message);
            switch (level)
            {
                case LogLevelType.Warning:
                    Debug.LogWarning(text);
                    break;
                case LogLevelType.Error:
                    Debug.LogError(text);
                    break;
                default:
                    Debug.Log(text);
                    break;
            }
        }
    }
}
