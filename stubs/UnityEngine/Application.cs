// Stand-in for the Unity engine's Application, Debug and AndroidJavaClass, with the members this
// project's scripts use. Logs print to the console and reach Application.logMessageReceived.
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error, Log }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        public static bool isPlaying => true;
        public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        public static event LogCallback logMessageReceived;

        internal static void Log(object message, LogType type)
        {
            Console.WriteLine(type == LogType.Error ? "Error: " + message : message);
            logMessageReceived?.Invoke(message.ToString(), Environment.StackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(message, LogType.Log);
        public static void LogError(object message, Object context = null) => Application.Log(message, LogType.Error);
    }

    public class AndroidJavaClass
    {
        private readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        // There is no Java VM off a device.
        public void CallStatic(string methodName, params object[] args) =>
            throw new Exception("JNI: no Java class " + className + " off a device");
    }
}
