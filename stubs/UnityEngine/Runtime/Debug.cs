// Stand-in for Unity (UnityEngine.Debug): writes to Console.Error with [Log]/[Warning]/[Error]/[Exception] prefixes; see README.md.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write("[Log]", message);

        public static void LogWarning(object message) => Write("[Warning]", message);

        public static void LogError(object message) => Write("[Error]", message);

        public static void LogException(Exception exception) => Write("[Exception]", exception);

        /// <summary>
        /// Writes only to standard error, with a prefix, not to Unity's console.
        /// </summary>
        private static void Write(string prefix, object message) => Console.Error.WriteLine($"{prefix} {message}");
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
