// Stand-in for the Unity engine (UnityEngine.Debug): logs to the console, draws nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Whether Log writes to the console (hosts may turn it off to keep their output plain).
        /// </summary>
        public static bool logEnabled = true;

        public static void Log(object message)
        {
            if (logEnabled)
            {
                Console.WriteLine(message);
            }
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }
}
