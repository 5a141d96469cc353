/*
 * Declares the native entry points of the BelmetroXRPlugin library with the Cdecl convention and
 * wraps them in public static pvr_ methods grouped by controller, boundary, property and system
 * use. Wrappers pass arguments straight through and return the native result unchanged, with no
 * checks, conversion or caching. Queries return plain values, structs or raw pointers, and ref
 * parameters let native code write into caller-owned variables or arrays. The class keeps no
 * state, so any required call order is left to the native library.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Unity.XR.Belmetro
{
    /// <summary>
    /// Thin managed bridge to the headset's native plugin: each public pvr_ method calls the
    /// private extern declared for it.
    /// </summary>
    public class PvrPlugin
    {
        /// <summary>
        /// Every import shown names this library, so changing the string changes the native binary
        /// that all calls bind to.
        /// </summary>
        private const string PvrDLL = "BelmetroXRPlugin";
        private const string PvrApiDLL = "pxrapi";

        #region Controller
        /// <summary>
        /// Returns the controller state struct by value as a copy; the default controllerSpace of 0
        /// is filled in at the managed call site, not by native code.
        /// </summary>
        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern sxrControllerState sxrControllerGetState(int controllerHandle, int controllerSpace = 0);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void sxrControllerSendMessage(int controllerHandle, int what, int arg1, int arg2);

        /// <summary>
        /// Yields a raw pointer rather than a managed string, so turning it into text and deciding
        /// its lifetime are left to the caller.
        /// </summary>
        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetControllerDeviceType();
        #endregion

        #region Boundary
        /// <summary>
        /// With default marshalling the bool return is read as a 4-byte Win32 BOOL, so any nonzero
        /// value comes back as true.
        /// </summary>
        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool sxrIsBoundarySystemEnabled();

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void sxrEnableBoundarySystem(bool value);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern SxrResult pxrSetSeeThroughBackground(bool value);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void sxrForceDisplayBoundarySystem(bool value);

        /// <summary>
        /// Public, unlike the other imports, so code can call it directly as well as through
        /// pvr_GetBoundaryParameters; the three pointers are passed as given, so the caller
        /// supplies the memory they point at.
        /// </summary>
        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SxrResult sxrGetBoundaryParameters(IntPtr pMinValues, IntPtr pMaxValues, IntPtr pVisibilityRadius);

        #endregion

        #region Property

        /// <summary>
        /// Each property is chosen by the numeric value of its pxrSystemPropertyType member, which
        /// is what crosses to native code.
        /// </summary>
        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int pxrGetSystemPropertyInt(pxrSystemPropertyType propType);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern float pxrGetSystemPropertyFloat(pxrSystemPropertyType propType);

        /// <summary>
        /// The array is passed by ref and marshalled back with numArrayValues elements, so the
        /// native side fills that many values.
        /// </summary>
        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int pxrGetSystemPropertyFloatArray(pxrSystemPropertyType propType, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] ref float[] values, int numArrayValues);

        /// <summary>
        /// Marshals like the float array import: SizeParamIndex 2 makes numArrayValues set how many
        /// int elements are copied back into values.
        /// </summary>
        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int pxrGetSystemPropertyInt64Array(pxrSystemPropertyType propType, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] ref int[] values, int numArrayValues);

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

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void pxrSetXRSettings(BelmetroXRSettings belmetroXRSettings);

        /// <summary>
        /// Native code fills pReturnPose through the reference; flag defaults to 0 when the caller
        /// leaves it out.
        /// </summary>
        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern SxrResult sxrGetEyePose(ref sxrEyePoseState pReturnPose, int flag = 0);

        [DllImport(PvrDLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void pxrSetEyeTrackingEnable(bool enable);

        public static void pvr_SetEyeTrackingEnable(bool enable)
        {
            pxrSetEyeTrackingEnable(enable);
        }

        public static void pvr_SetXRSettings(BelmetroXRSettings belmetroXRSettings)
        {
            pxrSetXRSettings(belmetroXRSettings);
        }

        #region Controller
        /// <summary>
        /// The wrapper carries its own default of 0 and always forwards an explicit
        /// controllerSpace, so the import's default is never used.
        /// </summary>
        public static sxrControllerState pvr_ControllerGetState(int controllerHandle, int controllerSpace = 0)
        {
            return sxrControllerGetState(controllerHandle, controllerSpace);
        }

        public static SxrResult pvr_SetSeeThroughBackground(bool value)
        {
            return pxrSetSeeThroughBackground(value);
        }

        public static void pvr_ControllerSendMessage(int controllerHandle, int what, int arg1, int arg2)
        {
            sxrControllerSendMessage(controllerHandle, what, arg1, arg2);
        }
        #endregion

        #region Boundary
        public static bool pvr_IsBoundarySystemEnabled()
        {
            return sxrIsBoundarySystemEnabled();
        }
        /// <summary>
        /// Maps the visibility request onto sxrForceDisplayBoundarySystem, a separate native call
        /// from the one that enables the system.
        /// </summary>
        public static void pvr_RequestBoundaryVisible(bool value)
        {
            sxrForceDisplayBoundarySystem(value);
        }

        public static void pvr_SetBoundaryDisable(bool value)
        {
            sxrEnableBoundarySystem(value);
        }
        #endregion

        #region Property
        public static int pvr_GetSystemPropertyInt(pxrSystemPropertyType propType)
        {
            return pxrGetSystemPropertyInt(propType);
        }

        public static float pvr_GetSystemPropertyFloat(pxrSystemPropertyType propType)
        {
            return pxrGetSystemPropertyFloat(propType);
        }

        /// <summary>
        /// Because values is passed by ref, the caller's variable may afterwards refer to the array
        /// marshalled back, holding numArrayValues elements; the int result is the native return
        /// value, unchanged.
        /// </summary>
        public static int pvr_GetSystemPropertyFloatArray(pxrSystemPropertyType propType, ref float[] values, int numArrayValues)
        {
            return pxrGetSystemPropertyFloatArray(propType, ref values, numArrayValues);
        }

        public static int pvr_GetSystemPropertyInt64Array(pxrSystemPropertyType propType, ref int[] values, int numArrayValues)
        {
            return pxrGetSystemPropertyInt64Array(propType, ref values, numArrayValues);
        }


        /// <summary>
        /// The caller gets the raw pointer and must convert it with a Marshal string method to read
        /// the property as text.
        /// </summary>
        public static IntPtr pvr_GetSystemPropertyString(pxrSystemPropertyType propType)
        {
            return pxrGetSystemPropertyString(propType);
        }

        public static void pvr_SetPropertyInt(pxrPropertyType propType, int intVal)
        {
            pxrSetPropertyInt(propType, intVal);
        }

        public static void pvr_SetPropertyFloat(pxrPropertyType propType, float floatVal)
        {
            pxrSetPropertyFloat(propType, floatVal);
        }

        public static void pvr_GetPropertyInt(pxrPropertyType propType, ref int intVal)
        {
            pxrGetPropertyInt(propType, ref intVal);
        }

        #endregion

        #region System

        /// <summary>
        /// The version comes back as a native pointer, not a string, so callers convert it
        /// themselves.
        /// </summary>
        public static IntPtr pvr_GetSDKVersion()
        {
            return sxrGetVersion();
        }

        public static sxrDeviceInfo pvr_GetDeviceInfo()
        {
            return sxrGetDeviceInfo();
        }

        public static SxrResult pvr_SetExtraLatencyMode(pxrExtraLatencyMode mode)
        {
            return pxrSetExtraLatencyMode(mode);
        }

        /// <summary>
        /// pReturnPose is filled in place through the ref, and the returned SxrResult is passed
        /// back without being checked here.
        /// </summary>
        public static SxrResult pvr_GetEyePose(ref sxrEyePoseState pReturnPose, int flag = 0)
        {
            return sxrGetEyePose(ref pReturnPose, flag);
        }

        public static SxrResult pvr_SetTrackingSpace(pxrTrackingSpace whichSpace)
        {
            return pxrSetTrackingSpace(whichSpace);
        }

        public static float pvr_GetPredictedDisplayTime()
        {
            return sxrGetPredictedDisplayTime();
        }
        #endregion

        public static IntPtr pvr_GetControllerDeviceType()
        {
            return GetControllerDeviceType();
        }

        /// <summary>
        /// Same as calling the public import directly; the pointers are forwarded untouched, so
        /// their buffers belong to the caller.
        /// </summary>
        public static SxrResult pvr_GetBoundaryParameters(IntPtr pMinValues, IntPtr pMaxValues, IntPtr pVisibilityRadius)
        {
            return sxrGetBoundaryParameters(pMinValues, pMaxValues, pVisibilityRadius);
        }
    }
}
