// Stands in for Unity's Debug: one line per message on standard output, with its level.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write("Log", message); }
        /// <summary>
        /// The context is ignored here: the line is printed without it. In Unity it only links the
        /// console entry to that object.
        /// </summary>
        public static void Log(object message, Object context) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogWarning(object message, Object context) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogError(object message, Object context) { Write("Error", message); }
        public static void LogException(Exception exception) { Write("Exception", OneLine(exception)); }
        public static void LogException(Exception exception, Object context) { Write("Exception", OneLine(exception)); }

        // The type, the message and where it was thrown, on one line.
        static string OneLine(Exception e)
        {
            if (e == null)
            {
                return "Null";
            }
            string text = e.GetType().FullName + ": " + e.Message.Replace('\n', ' ');
            string trace = e.StackTrace;
            if (!string.IsNullOrEmpty(trace))
            {
                text += " (" + trace.Split('\n')[0].Trim() + ")";
            }
            return text;
        }

        static void Write(string level, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine("[" + level + "] " + text);
            PlayerLoop.RaiseLog(level, text);
        }
    }
}
