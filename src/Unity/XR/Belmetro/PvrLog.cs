/*
 * Writes messages to the Unity console at info, warning or error level, each prefixed with a tag
 * in square brackets.
 */
using UnityEngine;

namespace Unity.XR.Belmetro
{ 
    public static class PvrLog
    {
        const string defultTag = "PvrUnitySDK";
        public static void LogInfo(string content, string tag = defultTag)
        {
            // With the default tag, LogInfo("ready") prints "[PvrUnitySDK]ready", with no space
            // after the closing bracket.
            Debug.Log(string.Format("[{0}]{1}", tag, content));
        }

        public static void LogWarning(string content, string tag = defultTag)
        {
            Debug.LogWarning(string.Format("[{0}]{1}", tag, content));
        }

        public static void LogError(string content, string tag = defultTag)
        {
            Debug.LogError(string.Format("[{0}]{1}", tag, content));
        }

    }

}
