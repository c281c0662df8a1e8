/*
 * Logs to Unity's console with the logger's name in brackets before each message. Debug and info
 * go to the same plain log. The factory names a logger after a type's short name and makes a new
 * one on every call.
 */
using System;
using UnityEngine;

namespace RALVALOR.Core.Util.Logging
{
    public class Logger
    {
        private readonly string _name;

        public Logger(string name)
        {
            _name = name;
        }

        public void LogDebug(string message)
        {
            Debug.Log($"[{_name}] {message}");
        }

        public void LogInfo(string message)
        {
            Debug.Log($"[{_name}] {message}");
        }

        public void LogWarning(string message)
        {
            Debug.LogWarning($"[{_name}] {message}");
        }

        public void LogException(Exception exception)
        {
            // The exception goes to Unity as it is, without the name prefix.
            Debug.LogException(exception);
        }
    }

    public static class LoggerFactory
    {
        public static Logger GetLogger(Type type)
        {
            return new Logger(type.Name);
        }
    }
}
