// Stand-in for Unity's UnityEngine.Debug (writes to the console and feeds Application.logMessageReceived).
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        /// <summary>
        /// The context object is ignored here and in the other overloads that take one; Unity links
        /// the log entry to it in the Editor console.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Write(LogType.Log, message);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, message);
        }

        public static void LogException(Exception exception)
        {
            string text = exception.GetType().Name + ": " + exception.Message;
            if (StandIn.LogToConsole)
            {
                Console.Error.WriteLine("[Exception] " + exception);
            }
            Application.SendLog(text, exception.StackTrace ?? "", LogType.Exception);
        }

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            if (StandIn.LogToConsole)
            {
                if (type == LogType.Log)
                {
                    Console.WriteLine(text);
                }
                else
                {
                    Console.Error.WriteLine("[" + type + "] " + text);
                }
            }
            Application.SendLog(text, "", type);
        }
    }
}
