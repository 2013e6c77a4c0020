/*
 * Log and LogFormat write only for channels in the static list, which starts empty; LogError
 * writes whatever the list holds. Each message is prefixed with its channel's name in brackets,
 * such as "[Sound] ".
 */
namespace UnityEngine
{
    /// <summary>
    /// Writes debug messages of the channels turned on, under their channel's name.
    /// </summary>
    public static class DebugHelper
    {
        public static System.Collections.Generic.List<DebugName> channels = new System.Collections.Generic.List<DebugName>();

        public static void Log(DebugName name, object message)
        {
            if (channels.Contains(name))
            {
                Debug.Log("[" + name + "] " + message);
            }
        }

        public static void LogFormat(DebugName name, string format, params object[] args)
        {
            // The string is formatted even when the channel is off.
            Log(name, string.Format(format, args));
        }

        public static void LogError(DebugName name, object message)
        {
            Debug.LogError("[" + name + "] " + message);
        }
    }
}
