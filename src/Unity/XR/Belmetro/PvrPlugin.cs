using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Unity.XR.Belmetro
{
    /// <summary>
    /// Thin managed bridge to the headset's native plugin. The extern declarations are private and
    /// no public wrapper calls them, so every pvr_ method returns a fixed fallback value and never
    /// reaches native code.
    /// </summary>
    public class PvrPlugin
    {
        /// <summary>
        /// Library name resolved by DllImport at first call; renaming it breaks every extern below
        /// that uses it.
        /// </summary>
        private const string PvrDLL = "BelmetroXRPlugin";
        /// <summary>
        /// No extern in this class imports from this library.
        /// </summary>
        private const string PvrApiDLL = "pxrapi";

        #region Controller
        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern sxrControllerState sxrControllerGetState(int controllerHandle, int controllerSpace = 0);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void sxrControllerSendMessage(int controllerHandle, int what, int arg1, int arg2);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetControllerDeviceType();
        #endregion

        #region Boundary
        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool sxrIsBoundarySystemEnabled();

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void sxrEnableBoundarySystem(bool value);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern SxrResult pxrSetSeeThroughBackground(bool value);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void sxrForceDisplayBoundarySystem(bool value);

        /// <summary>
        /// The only public extern, so callers can reach native code directly here and must pass
        /// pointers to memory that stays valid for the call.
        /// </summary>
        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SxrResult sxrGetBoundaryParameters(IntPtr pMinValues, IntPtr pMaxValues, IntPtr pVisibilityRadius);

        #endregion

        #region Property

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int pxrGetSystemPropertyInt(pxrSystemPropertyType propType);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern float pxrGetSystemPropertyFloat(pxrSystemPropertyType propType);

        /// <summary>
        /// The array is passed by ref, so the native side may replace the managed array, not just
        /// fill it.
        /// </summary>
        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int pxrGetSystemPropertyFloatArray(pxrSystemPropertyType propType, ref float[] values, int numArrayValues);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int pxrGetSystemPropertyInt64Array(pxrSystemPropertyType propType, ref int[] values, int numArrayValues);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr pxrGetSystemPropertyString(pxrSystemPropertyType propType);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void pxrSetPropertyInt(pxrPropertyType propType, int intVal);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void pxrGetPropertyInt(pxrPropertyType propType, ref int intVal);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void pxrSetPropertyFloat(pxrPropertyType propType, float floatVal);
        #endregion

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr sxrGetVersion();

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern sxrDeviceInfo sxrGetDeviceInfo();

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern float sxrGetPredictedDisplayTime();

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern SxrResult pxrSetExtraLatencyMode(pxrExtraLatencyMode mode);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern SxrResult pxrSetTrackingSpace(pxrTrackingSpace whichSpace);

        /// <summary>
        /// The settings object is handed to native code by value; its field layout must match what
        /// the plugin expects.
        /// </summary>
        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void pxrSetXRSettings(BelmetroXRSettings belmetroXRSettings);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern SxrResult sxrGetEyePose(ref sxrEyePoseState pReturnPose, int flag = 0);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void pxrSetEyeTrackingEnable(bool enable);

        /// <summary>
        /// Does nothing; eye tracking is not switched on or off by this call.
        /// </summary>
        public static void pvr_SetEyeTrackingEnable(bool enable)
        {
        }

        /// <summary>
        /// Does nothing; the settings are not forwarded to the native plugin.
        /// </summary>
        public static void pvr_SetXRSettings(BelmetroXRSettings belmetroXRSettings)
        {
        }

        #region Controller
        public static sxrControllerState pvr_ControllerGetState(int controllerHandle, int controllerSpace = 0)
        {
            // All-default state, so every field is zero, false or null.
            return default(sxrControllerState);
        }

        public static SxrResult pvr_SetSeeThroughBackground(bool value)
        {
            // Fallback result: callers must treat this as failure, not success.
            return SxrResult.SXR_ERROR_UNKNOWN;
        }

        public static void pvr_ControllerSendMessage(int controllerHandle, int what, int arg1, int arg2)
        {
        }
        #endregion

        #region Boundary
        public static bool pvr_IsBoundarySystemEnabled()
        {
            // Reports the boundary system as off.
            return false;
        }
        public static void pvr_RequestBoundaryVisible(bool value)
        {
        }

        public static void pvr_SetBoundaryDisable(bool value)
        {
        }
        #endregion

        #region Property
        public static int pvr_GetSystemPropertyInt(pxrSystemPropertyType propType)
        {
            return 0;
        }

        public static float pvr_GetSystemPropertyFloat(pxrSystemPropertyType propType)
        {
            return 0f;
        }

        /// <summary>
        /// Returns 0 and leaves the array untouched, so callers should not read values from it.
        /// </summary>
        public static int pvr_GetSystemPropertyFloatArray(pxrSystemPropertyType propType, ref float[] values, int numArrayValues)
        {
            return 0;
        }

        public static int pvr_GetSystemPropertyInt64Array(pxrSystemPropertyType propType, ref int[] values, int numArrayValues)
        {
            return 0;
        }


        public static IntPtr pvr_GetSystemPropertyString(pxrSystemPropertyType propType)
        {
            // A null pointer; converting it to a managed string yields null.
            return IntPtr.Zero;
        }

        public static void pvr_SetPropertyInt(pxrPropertyType propType, int intVal)
        {
        }

        public static void pvr_SetPropertyFloat(pxrPropertyType propType, float floatVal)
        {
        }

        /// <summary>
        /// Leaves intVal unchanged, so callers read back whatever they passed in.
        /// </summary>
        public static void pvr_GetPropertyInt(pxrPropertyType propType, ref int intVal)
        {
        }

        #endregion

        #region System

        public static IntPtr pvr_GetSDKVersion()
        {
            // A null pointer; callers must check for IntPtr.Zero before marshalling a version
            // string.
            return IntPtr.Zero;
        }

        public static sxrDeviceInfo pvr_GetDeviceInfo()
        {
            return default(sxrDeviceInfo);
        }

        public static SxrResult pvr_SetExtraLatencyMode(pxrExtraLatencyMode mode)
        {
            return SxrResult.SXR_ERROR_UNKNOWN;
        }

        public static SxrResult pvr_GetEyePose(ref sxrEyePoseState pReturnPose, int flag = 0)
        {
            // The pose passed in is not written, so it keeps its prior contents.
            return SxrResult.SXR_ERROR_UNKNOWN;
        }

        public static SxrResult pvr_SetTrackingSpace(pxrTrackingSpace whichSpace)
        {
            return SxrResult.SXR_ERROR_UNKNOWN;
        }

        public static float pvr_GetPredictedDisplayTime()
        {
            // Negative sentinel instead of a real time; callers must not use it in timing
            // arithmetic.
            return -1f;
        }
        #endregion

        public static IntPtr pvr_GetControllerDeviceType()
        {
            return IntPtr.Zero;
        }

        /// <summary>
        /// The pointers are neither read nor written here.
        /// </summary>
        public static SxrResult pvr_GetBoundaryParameters(IntPtr pMinValues, IntPtr pMaxValues, IntPtr pVisibilityRadius)
        {
            return SxrResult.SXR_ERROR_UNKNOWN;
        }
    }
}
