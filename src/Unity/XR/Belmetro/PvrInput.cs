/*
 * Static helpers that pass controller queries and commands to native plugin calls, using the
 * PvrController value cast to Int32 as the controller index. Vibration and connection checks each
 * make one plugin call. The device-type lookup copies a two-entry integer array out of native
 * memory.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;


namespace Unity.XR.Belmetro
{
    public class PvrInput
    {


        public static PvrController GetDominantHand()
        {
            return PvrController.LeftController;
        }

        public static void SetDominantHand(PvrController controller)
        {

        }

        public static void SetControllerVibration(float strength, Int32 time, PvrController controller)
        {
            // The cast truncates the float strength toward zero, so a strength of 2.7 is sent as
            // 2.
            PvrPlugin.pvr_ControllerSendMessage((Int32)controller, 1, (Int32)strength, time);
        }

        public static bool IsControllerConnected(PvrController controller)
        {
            sxrControllerState controllerState = PvrPlugin.pvr_ControllerGetState((Int32)controller, 0);
            // Any connection state other than kConnected yields false.
            if (controllerState.connectionState == sxrControllerConnectionState.kConnected)
            {
                return true;
            }

            return false;
        }

        public static void SetControllerOriginOffset(PvrController controller, Vector3 offset)
        {

        }

        public static Quaternion GetControllerPredictRotation(PvrController controller, double predictTime)
        {

            PvrControllerTracking tracking = new PvrControllerTracking();

            return new Quaternion(tracking.localControllerPose.pose.orientation.x, tracking.localControllerPose.pose.orientation.y,
                tracking.localControllerPose.pose.orientation.z, tracking.localControllerPose.pose.orientation.w);
        }

        public static Vector3 GetControllerPredictPosition(PvrController controller, double predictTime)
        {

            PvrControllerTracking tracking = new PvrControllerTracking();


            return new Vector3(tracking.localControllerPose.pose.position.x, tracking.localControllerPose.pose.position.y,
                tracking.localControllerPose.pose.position.z);
        }

        public static PvrControllerType GetControllerDeviceType(PvrController controller)
        {
            IntPtr deviceType = PvrPlugin.pvr_GetControllerDeviceType();
            // A null pointer from the plugin falls back to H1 without reading any memory.
            if (deviceType == IntPtr.Zero)
            {
                return PvrControllerType.H1;
            }
            int count = 2;
            int[] numList = new int[count];

            // Copies exactly two ints: entry 0 for the left controller and entry 1 for any other
            // value. If the native buffer holds {3, 5}, the left hand gets type 3 and the right
            // gets 5, each cast straight to PvrControllerType.
            Marshal.Copy(deviceType, numList, 0, count);
            if (controller == PvrController.LeftController)
            {
                return (PvrControllerType)numList[0];
            }
            else
            {
                return (PvrControllerType)numList[1];
            }
        }
    }
}
