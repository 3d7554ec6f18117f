// Stand-in for UnityEngine (Unity is not here): the debug log, written to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get; internal set; }

        public static void Log(object message) => Console.Error.WriteLine(message ?? "Null");

        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + (message ?? "Null"));

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + (message ?? "Null"));
    }
}
