// Stand-in for UnityEngine.Debug: the log (kept by the host and echoed to the console), thread-safe; drawing
// calls do nothing.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Every log call goes to Host.Write with its type and drops the context object. isDebugBuild
    /// is fixed at true, and Break does nothing, where Unity pauses the editor.
    /// </summary>
    public sealed class Debug
    {
        public static bool isDebugBuild
        {
            get { return true; }
        }

        public static void Log(object message)
        {
            Host.Write(LogType.Log, message);
        }

        public static void Log(object message, Object context)
        {
            Host.Write(LogType.Log, message);
        }

        public static void LogWarning(object message)
        {
            Host.Write(LogType.Warning, message);
        }

        public static void LogWarning(object message, Object context)
        {
            Host.Write(LogType.Warning, message);
        }

        public static void LogError(object message)
        {
            Host.Write(LogType.Error, message);
        }

        public static void LogError(object message, Object context)
        {
            Host.Write(LogType.Error, message);
        }

        public static void LogException(Exception exception)
        {
            Host.Write(LogType.Exception, exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            Host.Write(LogType.Exception, exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        public static void Break()
        {
        }
    }
}
