// Stand-in for Unity's Android permissions (UnityEngine.Android). Not Unity's code: written from
// the plug-in's callers. The user's part is played by the host through AnswerRequests.
using System;
using System.Collections.Generic;

namespace UnityEngine.Android
{
    public class PermissionCallbacks
    {
        public event Action<string> PermissionGranted;
        public event Action<string> PermissionDenied;
        public event Action<string> PermissionDeniedAndDontAskAgain;

        internal void Answer(string permission, bool granted, bool dontAskAgain)
        {
            var handlers = granted ? PermissionGranted : dontAskAgain ? PermissionDeniedAndDontAskAgain : PermissionDenied;
            handlers?.Invoke(permission);
        }
    }

    public struct Permission
    {
        public const string Camera = "android.permission.CAMERA";

        static readonly HashSet<string> s_Granted = new HashSet<string>();
        static readonly List<KeyValuePair<string, PermissionCallbacks>> s_Pending = new List<KeyValuePair<string, PermissionCallbacks>>();

        public static bool HasUserAuthorizedPermission(string permission) { return s_Granted.Contains(permission); }

        public static void RequestUserPermission(string permission, PermissionCallbacks callbacks)
        {
            s_Pending.Add(new KeyValuePair<string, PermissionCallbacks>(permission, callbacks));
        }

        /// <summary>Host: the user answers every pending request.</summary>
        public static void AnswerRequests(bool granted, bool dontAskAgain = false)
        {
            var pending = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (var request in pending)
            {
                if (granted)
                    s_Granted.Add(request.Key);
                request.Value?.Answer(request.Key, granted, dontAskAgain);
            }
        }
    }
}
