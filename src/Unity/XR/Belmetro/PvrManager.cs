#if UNITY_ANDROID
using UnityEngine.Android;
#endif
using UnityEngine;
using UnityEngine.XR.Management;

namespace Unity.XR.Belmetro
{
    public class PvrManager : MonoBehaviour
    {
        static PvrManager()
        {
        }

        public bool eyeTracking = false;
        public FoveationLevel foveationLevel;


        private static PvrManager instance;

        public static PvrManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<PvrManager>();
                    if (instance == null)
                    {
                        PvrLog.LogError("PvrManager is not initialized,put the PvrManager.cs on your XR Origin or XR Rig", "PvrUnitySDK");
                    }
                }

                return instance;
            }
        }

        void Awake()
        {
            if (foveationLevel != FoveationLevel.None)
                PvrFoveationRendering.SetFoveationLevel(foveationLevel);

            PvrEyeTracking.SetEyeTrackingEnable(eyeTracking);

#if UNITY_ANDROID

            if (!Permission.HasUserAuthorizedPermission(Permission.Camera))
            {
                RequestPermission();
            }

#endif
        }

        internal void PermissionCallbacks_PermissionDeniedAndDontAskAgain(string permissionName)
        {
            Debug.Log($"{permissionName} PermissionDeniedAndDontAskAgain");
        }

        internal void PermissionCallbacks_PermissionGranted(string permissionName)
        {
            Debug.Log($"{permissionName} PermissionCallbacks_PermissionGranted");
        }

        internal void PermissionCallbacks_PermissionDenied(string permissionName)
        {
            Debug.Log($"{permissionName} PermissionCallbacks_PermissionDenied");
        }


        public void RequestPermission()
        {
#if UNITY_ANDROID
            var callbacks = new PermissionCallbacks();
            callbacks.PermissionDenied += PermissionCallbacks_PermissionDenied;
            callbacks.PermissionGranted += PermissionCallbacks_PermissionGranted;
            callbacks.PermissionDeniedAndDontAskAgain += PermissionCallbacks_PermissionDeniedAndDontAskAgain;
            Permission.RequestUserPermission(Permission.Camera, callbacks);
#endif
        }

        void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus)
            {
                PvrLog.LogInfo("OnApplicationFocus Start Subsystems", "PvrUnitySDK");
                XRGeneralSettings.Instance.Manager.StartSubsystems();
            }
            else
            {
                PvrLog.LogInfo("OnApplicationFocus Stop Subsystems", "PvrUnitySDK");
                XRGeneralSettings.Instance.Manager.StopSubsystems();
            }
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus)
            {
                PvrLog.LogInfo("OnApplicationPause Start Subsystems", "PvrUnitySDK");
                XRGeneralSettings.Instance.Manager.StartSubsystems();
            }
            else
            {
                PvrLog.LogInfo("OnApplicationPause Stop Subsystems", "PvrUnitySDK");
                XRGeneralSettings.Instance.Manager.StopSubsystems();
            }
        }



        void StartOrStopXR(bool hasFocus)
        {
            if (hasFocus)
            {
                PvrLog.LogInfo("OnApplicationFocus Start Subsystems", "PvrUnitySDK");
                XRGeneralSettings.Instance.Manager.StartSubsystems();
            }
            else
            {
                PvrLog.LogInfo("OnApplicationFocus Stop Subsystems", "PvrUnitySDK");
                XRGeneralSettings.Instance.Manager.StopSubsystems();
            }
        }
        void OnApplicationQuit()
        {
            XRGeneralSettings.Instance.Manager.DeinitializeLoader();
        }

    }
}
