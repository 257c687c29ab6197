// Stand-in for the Unity engine: Application (an Android player) and Debug (stdout, raising
// Application.logMessageReceivedThreaded).
using System;
using System.Reflection;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceivedThreaded;

        /// <summary>
        /// This stub always reports Android; Unity reports the platform the player actually runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// This stub only prints the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        internal static void Reset()
        {
            logMessageReceivedThreaded = null;
        }

        [ThreadStatic] private static bool _logging;

        // Handlers that log again are not called again for that message.
        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            if (_logging)
            {
                return;
            }
            _logging = true;
            try
            {
                Engine.Safe(() => logMessageReceivedThreaded?.Invoke(condition, stackTrace, type));
            }
            finally
            {
                _logging = false;
            }
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild => false;

        private static void Write(string prefix, object message, LogType type)
        {
            var text = message?.ToString() ?? "Null";
            Console.WriteLine(prefix + text);
            Application.Raise(text, "", type);
        }

        public static void Log(object message) => Write("", message, LogType.Log);
        public static void LogWarning(object message) => Write("WARNING: ", message, LogType.Warning);
        public static void LogError(object message) => Write("ERROR: ", message, LogType.Error);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));

        public static void LogException(Exception exception)
        {
            if (exception is TargetInvocationException && exception.InnerException != null)
            {
                exception = exception.InnerException;
            }
            var text = exception.GetType().Name + ": " + exception.Message;
            Console.WriteLine("EXCEPTION: " + text);
            Application.Raise(text, exception.StackTrace ?? "", LogType.Exception);
        }

        /// <summary>
        /// This stub draws nothing; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f)
        {
        }
    }
}
