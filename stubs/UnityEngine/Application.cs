// Stand-in for the Unity engine's Application, Debug and AndroidJavaClass, with the members this
// project's scripts use. Logs print to the console and reach Application.logMessageReceived.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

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

    public class AndroidJavaClass : IDisposable
    {
        private readonly Type type;

        // Finds the class of that full name among the loaded assemblies; with none, the call fails
        // as it does off a device.
        public AndroidJavaClass(string className)
        {
            type = AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(className))
                .FirstOrDefault(found => found != null) ?? throw new Exception("JNI: class not found: " + className);
        }

        public void CallStatic(string methodName, params object[] args) =>
            type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);

        // Holds no native reference to release.
        public void Dispose()
        {
        }
    }
}
