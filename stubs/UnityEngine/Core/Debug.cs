// Stand-in for UnityEngine.Debug (Unity engine, not rebuilt): the console is stdout; warnings and errors carry a prefix.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("[warning] " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[error] " + Text(message));
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
