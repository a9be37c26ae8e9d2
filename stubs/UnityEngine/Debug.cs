// Stand-in for Unity's Debug: logs go to standard output, errors and exceptions to standard error; drawing does nothing.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write(Console.Out, message);
        public static void Log(object message, Object context) => Write(Console.Out, message);
        public static void LogWarning(object message) => Write(Console.Out, message);
        public static void LogError(object message) => Write(Console.Error, message);
        public static void LogException(Exception exception) => Write(Console.Error, exception);

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }

        static void Write(TextWriter writer, object message) => writer.WriteLine(message?.ToString() ?? "Null");
    }
}
