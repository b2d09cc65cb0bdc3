// Stand-in for the Unity engine (UnityEngine): the log, written to Console.Error unless Engine.LogToConsole is off.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Write("Log", message);
        }

        public static void LogWarning(object message)
        {
            Engine.Write("Warning", message);
        }

        public static void LogError(object message)
        {
            Engine.Write("Error", message);
        }
    }
}
