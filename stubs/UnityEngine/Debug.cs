// Stand-in for Unity's Debug and its logger (engine; not rebuilt): one line on standard output per call;
// Debug.unityLogger.logEnabled = false silences them.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        bool IsLogTypeAllowed(LogType logType);
        void Log(LogType logType, object message);
        void Log(object message);
        void Log(string tag, object message);
        void LogWarning(string tag, object message);
        void LogError(string tag, object message);
        void LogFormat(LogType logType, string format, params object[] args);
        void LogException(Exception exception);
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;
        public bool IsLogTypeAllowed(LogType logType) => logEnabled && (logType == LogType.Exception || logType <= filterLogType);
        public void Log(LogType logType, object message)
        {
            if (!IsLogTypeAllowed(logType)) return;
            string text = message == null ? "Null" : message.ToString();
            string prefix = logType switch { LogType.Warning => "Warning: ", LogType.Error => "Error: ", LogType.Assert => "Assert: ", LogType.Exception => "Exception: ", _ => "" };
            Console.Out.WriteLine(prefix + text);
        }
        public void Log(object message) => Log(LogType.Log, message);
        public void Log(string tag, object message) => Log(LogType.Log, tag + ": " + message);
        public void LogWarning(string tag, object message) => Log(LogType.Warning, tag + ": " + message);
        public void LogError(string tag, object message) => Log(LogType.Error, tag + ": " + message);
        public void LogFormat(LogType logType, string format, params object[] args) { if (IsLogTypeAllowed(logType)) Log(logType, string.Format(format, args)); }
        public void LogException(Exception exception) => Log(LogType.Exception, exception);
    }

    public static class Debug
    {
        static readonly Logger s_logger = new Logger();
        public static ILogger unityLogger => s_logger;

        public static void Log(object message) => s_logger.Log(LogType.Log, message);
        /// <summary>
        /// The context object is dropped here, whereas Unity passes it along with the message so
        /// the Editor can highlight that object when the entry is selected.
        /// </summary>
        public static void Log(object message, Object context) => s_logger.Log(LogType.Log, message);
        public static void LogWarning(object message) => s_logger.Log(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => s_logger.Log(LogType.Warning, message);
        public static void LogError(object message) => s_logger.Log(LogType.Error, message);
        public static void LogError(object message, Object context) => s_logger.Log(LogType.Error, message);
        public static void LogFormat(string format, params object[] args) => s_logger.LogFormat(LogType.Log, format, args);
        public static void LogFormat(Object context, string format, params object[] args) => s_logger.LogFormat(LogType.Log, format, args);
        public static void LogException(Exception exception) => s_logger.LogException(exception);
        public static void LogException(Exception exception, Object context) => s_logger.LogException(exception);
        /// <summary>
        /// Assert always runs in this stub, whereas Unity's Debug.Assert is marked Conditional on
        /// UNITY_ASSERTIONS, so calls to it are removed from builds without that symbol.
        /// </summary>
        public static void Assert(bool condition) { if (!condition) s_logger.Log(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) s_logger.Log(LogType.Assert, message); }

        internal static void Reset() { s_logger.logEnabled = true; s_logger.filterLogType = LogType.Log; }
    }
}
