// Stand-in for UnityEngine.Debug: messages go to standard output, one line each.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Engine.Output.WriteLine(message); }

        public static void Log(object message, Object context) { Log(message); }

        public static void LogWarning(object message) { Log(message); }

        public static void LogError(object message) { Log(message); }
    }
}
