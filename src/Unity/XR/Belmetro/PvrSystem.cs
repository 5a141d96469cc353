using UnityEngine;
using System.Runtime.InteropServices;
using System;

namespace Unity.XR.Belmetro
{
    /// <summary>
    /// Static wrapper over native system queries and settings.
    /// </summary>
    public class PvrSystem
    {

        /// <summary>
        /// Gets the version of the SDK 
        /// </summary>
        public static string GetSDKVersion()
        {
            IntPtr ptr = PvrPlugin.pvr_GetSDKVersion();

            // A null pointer is logged, and the string "0" is returned in place of a version.
            if (ptr == IntPtr.Zero)
            {
                PvrLog.LogError("GetSDKVersion Faileds", "PvrUnitySDK");
                return "0";
            }

            // The string is copied out before the native buffer is freed, because the pointer is
            // invalid after FreeHGlobal.
            string str = Marshal.PtrToStringAnsi(ptr);
            Marshal.FreeHGlobal(ptr);
            return str;
        }

        /// <summary>
        /// Gets the current display refresh rate
        /// </summary>
        /// <returns>The current refresh rate</returns>
        public static float GetSystemDisplayFrequency()
        {

            return PvrPlugin.pvr_GetDeviceInfo().displayRefreshRateHz;
        }

        /// <summary>
        /// Gets the predicted point the display will happen.
        /// </summary>
        public static float GetPredictedDisplayTime()
        {
            // -1 marks a failure from the plugin. It is logged and still returned, so callers must
            // check for it.
            float time = PvrPlugin.pvr_GetPredictedDisplayTime();
            if (time == -1f)
            {
                PvrLog.LogError("GetPredictedDisplayTime Failed", "PvrUnitySDK");
            }
            return time;
        }

        /// <summary>
        /// Sets if an extra frame of latency should be applied to the pipeline.
        /// There is no need to use this unless you are having problems with checkerboarding
        /// or otherwise stutter when the CPU goes very high. 
        /// Setting this can cause minor simulation problems, but have no visible impact on
        /// rendering.
        /// </summary>
        /// <param name="mode">The extra latency mode to apply</param>
        public static bool SetExtraLatencyMode(pxrExtraLatencyMode mode)
        {
            // Any result other than Success is logged and reported as false.
            SxrResult res = PvrPlugin.pvr_SetExtraLatencyMode(mode);
            if (res != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("Failed at SetExtraLatencyMode code: {0}", res), "PvrUnitySDK");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the tracking space of the HMD
        /// </summary>
        /// <param name="whichSpace">The tracking space the HMD will use</param>
        /// <returns>False if the tracking space could not be set. Otherwise, returns true</returns>
        public static bool SetTrackingSpace(pxrTrackingSpace whichSpace)
        {
            // Any result other than Success is logged and reported as false.
            SxrResult res = PvrPlugin.pvr_SetTrackingSpace(whichSpace);
            if (res != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("Failed at SetTrackingSpace code: {0}", res), "PvrUnitySDK");
                return false;
            }

            return true;
        }
    }
}
