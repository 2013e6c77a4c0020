namespace UnityEngine
{
    /// <summary>
    /// Writes debug messages under their channel's name.
    /// </summary>
    public static class DebugHelper
    {
        public static void Log(DebugName name, object message)
        {
            Debug.Log("[" + name + "] " + message);
        }

        public static void LogFormat(DebugName name, string format, params object[] args)
        {
            Log(name, string.Format(format, args));
        }

        public static void LogError(DebugName name, object message)
        {
            Debug.LogError("[" + name + "] " + message);
        }
    }
}
