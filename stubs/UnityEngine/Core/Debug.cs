// Stand-in for Unity's engine (UnityEngine): Debug, ILogger/ILogHandler/Logger, LogType, LogCallback — one line per message on stdout.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Assert (value 1) is missing from this stub. Unity's LogType defines it between Error and
    /// Warning.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    public interface ILogger : ILogHandler
    {
        ILogHandler logHandler { get; set; }
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        void Log(LogType logType, object message);
        void Log(LogType logType, object message, Object context);
    }

    // Writes the line to stdout and raises Application.logMessageReceived.
    internal sealed class ConsoleLogHandler : ILogHandler
    {
        private static readonly object s_Lock = new object();

        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            string message = args == null || args.Length == 0 ? format : string.Format(format, args);
            Write(logType, message, string.Empty);
        }

        public void LogException(Exception exception, Object context)
        {
            if (exception == null) return;
            string condition = exception.GetType().Name + ": " + exception.Message;
            string stack = exception.StackTrace ?? string.Empty;
            string first = stack.Split('\n')[0].Trim();
            string line = first.Length > 0 ? condition + " (" + first + ")" : condition;
            Write(LogType.Exception, line, stack, condition);
        }

        private static void Write(LogType type, string message, string stack, string condition = null)
        {
            string prefix = type == LogType.Log ? string.Empty : type == LogType.Warning ? "[warning] " : "[error] ";
            lock (s_Lock)
            {
                Console.Out.WriteLine(prefix + message);
                Console.Out.Flush();
            }
            Application.RaiseLog(condition ?? message, stack, type);
        }
    }

    public class Logger : ILogger
    {
        public Logger(ILogHandler logHandler)
        {
            this.logHandler = logHandler;
            logEnabled = true;
            filterLogType = LogType.Log;
        }

        public ILogHandler logHandler { get; set; }
        public bool logEnabled { get; set; }
        public LogType filterLogType { get; set; }

        public bool IsLogTypeAllowed(LogType logType)
        {
            if (!logEnabled) return false;
            if (logType == LogType.Exception) return true;
            if (filterLogType != LogType.Exception) return logType <= filterLogType;
            return false;
        }

        private static string Text(object message) => message == null ? "Null" : message.ToString();

        public void Log(LogType logType, object message) => Log(logType, message, null);

        public void Log(LogType logType, object message, Object context)
        {
            if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, context, "{0}", Text(message));
        }

        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, context, format, args);
        }

        public void LogException(Exception exception, Object context)
        {
            if (logEnabled) logHandler.LogException(exception, context);
        }
    }

    public static class Debug
    {
        private static readonly ILogger s_Logger = new Logger(new ConsoleLogHandler());

        public static ILogger unityLogger => s_Logger;

        internal static void Reset()
        {
            s_Logger.logEnabled = true;
            s_Logger.filterLogType = LogType.Log;
            s_Logger.logHandler = new ConsoleLogHandler();
        }

        public static void Log(object message) => s_Logger.Log(LogType.Log, message);
        public static void LogWarning(object message) => s_Logger.Log(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => s_Logger.Log(LogType.Warning, message, context);
        public static void LogError(object message) => s_Logger.Log(LogType.Error, message);
        public static void LogException(Exception exception) => s_Logger.LogException(exception, null);
        public static void LogException(Exception exception, Object context) => s_Logger.LogException(exception, context);

        /// <summary>
        /// This stub's DrawRay has an empty body and draws nothing. Unity draws the ray as a line
        /// in the Scene view in the editor.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
