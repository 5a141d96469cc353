/*
 * Reads eye-tracking data for the headset, mostly through one native pose query. Each getter first
 * sets its out value to a default and checks the EyeTracking gate. It then fills a fresh
 * sxrEyePoseState with pvr_GetEyePose, and on a non-success code logs the code and returns false.
 * Otherwise it copies one field out, turning three-float arrays into vectors with
 * FloatArrayToVecter3. GetHeadPosMatrix instead looks up an XR input device with eye-tracking and
 * head-mounted characteristics and builds a matrix from its pose. No state is kept between calls,
 * and SetEyeTrackingEnable is the only setter.
 */
using System;
using UnityEngine;
using UnityEngine.XR;

namespace Unity.XR.Belmetro
{
    public class PvrEyeTracking
    {
        /// <summary>
        /// Returns false and leaves matrix at identity whenever the gate, the device lookup or
        /// either feature read fails, so callers must check the bool before using the matrix.
        /// </summary>
        public static bool GetHeadPosMatrix(out Matrix4x4 matrix)
        {
            matrix = Matrix4x4.identity;
            // EyeTracking always returns true, so this guard never stops the call.
            if (!EyeTracking())
            {
                return false;
            }
   
            InputDevice device;
            // GetEyeTrackingDevice logs its own failures, so this branch returns without a second
            // log entry.
            if(!GetEyeTrackingDevice(out device))
            {
                return false;
            }
   
            Vector3 pos = Vector3.zero;
            // Position and rotation are read separately; matrix is only assigned after both
            // succeed, so a position success followed by a rotation failure still leaves identity.
            if( ! device.TryGetFeatureValue(CommonUsages.devicePosition, out pos) )
            {
                PvrLog.LogError("GetHeadPosMatrix Pos Failed", "PvrUnitySDK");
                return false;
            }

            Quaternion rot = Quaternion.identity;
            if ( !device.TryGetFeatureValue(CommonUsages.deviceRotation, out rot) )
            {
                PvrLog.LogError("GetHeadPosMatrix Rot Failed", "PvrUnitySDK");
                return false;
            }
            // Unit scale keeps the matrix a pure pose: for pos (0, 1.6, 0) and an identity
            // rotation, the upper 3x3 block is identity and the last column is (0, 1.6, 0, 1).
            matrix = Matrix4x4.TRS(pos, rot, Vector3.one);
            return true;
        }

        /// <summary>
        /// Looks the device up again on every call, with no caching, and returns the first match
        /// only when it reports isValid.
        /// </summary>
        private static bool GetEyeTrackingDevice(out InputDevice device)
        {
            // A default InputDevice reports isValid as false, so every early return hands back a
            // device that callers can recognise as unusable.
            device = new UnityEngine.XR.InputDevice();

            if (!EyeTracking())
            {
                return false;
            }

            var list = new System.Collections.Generic.List<InputDevice>();
            // A device must carry both the EyeTracking and HeadMounted flags to be listed; a
            // head-mounted device without eye tracking is not returned.
            InputDevices.GetDevicesWithCharacteristics(InputDeviceCharacteristics.EyeTracking | InputDeviceCharacteristics.HeadMounted,
            list);

            if (list.Count == 0)
            {
                PvrLog.LogError("GetEyeTrackingDevice Failed, get none eyeTracking device", "PvrUnitySDK");
                return false;
            }
            // When several devices match, the one listed first by InputDevices is used and the
            // rest are ignored.
            device = list[0];

            // An invalid device is still assigned to the out parameter; only the log and the false
            // return mark the failure.
            if (!device.isValid)
            {
                PvrLog.LogError("GetEyeTrackingDevice Failed device is not Valid", "PvrUnitySDK");
            }
            return device.isValid;
        }

        /// <summary>
        ///  Get combined eye gaze point.
        /// </summary>
        /// <param name="point">Output param </param>
        /// <returns>True if success</returns>
        public static bool GetCombineEyeGazePoint(out Vector3 point)
        {
            // A failed call leaves point at the zero vector, which is also a possible real
            // reading, so the bool is the only failure signal.
            point = Vector3.zero;

            if (!EyeTracking())
            {
                return false;
            }

            // Each getter makes its own native query, so values read through separate calls are
            // not guaranteed to come from the same pose sample.
            var eyePoseState = new sxrEyePoseState();
            // Every getter in this class passes 0 as the second argument.
            SxrResult result = PvrPlugin.pvr_GetEyePose(ref eyePoseState, 0);
            // The log message carries the method name and the native code, and point is left
            // untouched on this path.
            if ((result) != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("GetCombineEyeGazePoint pvr_GetEyePose Failed code: {0}", result), "PvrUnitySDK");
                return false;
            }
            
            // FloatArrayToVecter3 reads indices 0 to 2 of the array, so a shorter array throws
            // instead of returning a partial vector.
            point = FloatArrayToVecter3(eyePoseState.combinedEyeGazePoint);
            return true;
        }

        /// <summary>
        ///  Get left eye gaze point.
        /// </summary>
        /// <param name="point">Output param </param>
        /// <returns>True if success</returns>
        public static bool GetLeftEyeGazePoint(out Vector3 point)
        {
            // Same flow as the combined gaze point, but reads leftEyeGazePoint.
            point = Vector3.zero;

            if (!EyeTracking())
            {
                return false;
            }

            var eyePoseState = new sxrEyePoseState();
            SxrResult result = PvrPlugin.pvr_GetEyePose(ref eyePoseState, 0);
            if ((result) != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("GetLeftEyeGazePoint pvr_GetEyePose Failed code: {0}", result), "PvrUnitySDK");
                return false;
            }

            point = FloatArrayToVecter3(eyePoseState.leftEyeGazePoint);
            return true;

        }

        /// <summary>
        ///  Get right eye gaze point.
        /// </summary>
        /// <param name="point">Output param </param>
        /// <returns>True if success</returns>
        public static bool GetRightEyeGazePoint(out Vector3 point)
        {
            // Same flow as the combined gaze point, but reads rightEyeGazePoint.
            point = Vector3.zero;

            if (!EyeTracking())
            {
                return false;
            }

            var eyePoseState = new sxrEyePoseState();
            SxrResult result = PvrPlugin.pvr_GetEyePose(ref eyePoseState, 0);
            if ((result) != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("GetRightEyeGazePoint pvr_GetEyePose Failed code: {0}", result), "PvrUnitySDK");
                return false;
            }

            point = FloatArrayToVecter3(eyePoseState.rightEyeGazePoint);
            return true;
        }

        /// <summary>
        ///  Get combined eye gaze direction.
        /// </summary>
        /// <param name="vector">Output param </param>
        /// <returns>True if success</returns>
        public static bool GetCombinedEyeGazeVector(out Vector3 vector)
        {
            // Direction counterpart of the gaze point getters: it reads combinedEyeGazeVector, and
            // the vector is converted as is, with no normalisation here.
            vector = Vector3.zero;

            if (!EyeTracking())
            {
                return false;
            }

            var eyePoseState = new sxrEyePoseState();
            SxrResult result = PvrPlugin.pvr_GetEyePose(ref eyePoseState, 0);
            if ((result) != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("GetCombinedEyeGazeVector pvr_GetEyePose Failed code: {0}", result), "PvrUnitySDK");
                return false;
            }

            vector = FloatArrayToVecter3(eyePoseState.combinedEyeGazeVector);
            return true;
        }

        /// <summary>
        ///  Get left eye gaze direction.
        /// </summary>
        /// <param name="vector">Output param </param>
        /// <returns>True if success</returns>
        public static bool GetLeftEyeGazeVector(out Vector3 vector)
        {
            // Same flow as the combined gaze vector, but reads leftEyeGazeVector.
            vector = Vector3.zero;

            if (!EyeTracking())
            {
                return false;
            }

            var eyePoseState = new sxrEyePoseState();
            SxrResult result = PvrPlugin.pvr_GetEyePose(ref eyePoseState, 0);
            if ((result) != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("GetLeftEyeGazeVector pvr_GetEyePose Failed code: {0}", result), "PvrUnitySDK");
                return false;
            }

            vector = FloatArrayToVecter3(eyePoseState.leftEyeGazeVector);
            return true;
        }

        /// <summary>
        ///  Get right eye gaze direction.
        /// </summary>
        /// <param name="vector">Output param </param>
        /// <returns>True if success</returns>
        public static bool GetRightEyeGazeVector(out Vector3 vector)
        {
            // Same flow as the combined gaze vector, but reads rightEyeGazeVector.
            vector = Vector3.zero;

            if (!EyeTracking())
            {
                return false;
            }

            var eyePoseState = new sxrEyePoseState();
            SxrResult result = PvrPlugin.pvr_GetEyePose(ref eyePoseState, 0);
            if ((result) != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("GetRightEyeGazeVector pvr_GetEyePose Failed code: {0}", result), "PvrUnitySDK");
                return false;
            }

            vector = FloatArrayToVecter3(eyePoseState.rightEyeGazeVector);
            return true;
        }

        /// <summary>
        ///  Get left eye openness.
        /// </summary>
        /// <param name="openness">Output param, 0(close) - 1.0f(open) </param>
        /// <returns>True if success</returns>
        public static bool GetLeftEyeOpenness(out float openness)
        {
            // The default 0f equals the fully closed value, so a false return must be checked to
            // tell a failed query from a closed eye.
            openness = 0f;

            if (!EyeTracking())
            {
                return false;
            }

            var eyePoseState = new sxrEyePoseState();
            SxrResult result = PvrPlugin.pvr_GetEyePose(ref eyePoseState, 0);
            if ((result) != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("GetLeftEyeOpenness pvr_GetEyePose Failed code: {0}", result), "PvrUnitySDK");
                return false;
            }

            // The native float is copied unclamped; the range 0 to 1 rests on the native side.
            openness = eyePoseState.leftEyeOpenness;
            return true;
        }

        /// <summary>
        ///  Get Right eye openness.
        /// </summary>
        /// <param name="openness">Output param, 0(close) - 1.0f(open) </param>
        /// <returns>True if success</returns>
        public static bool GetRightEyeOpenness(out float openness)
        {
            // As with the left eye, 0f on failure matches a closed eye, so callers must check the
            // bool.
            openness = 0f;

            if (!EyeTracking())
            {
                return false;
            }

            var eyePoseState = new sxrEyePoseState();
            SxrResult result = PvrPlugin.pvr_GetEyePose(ref eyePoseState, 0);
            if ((result) != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("GetRightEyeOpenness pvr_GetEyePose Failed code: {0}", result), "PvrUnitySDK");
                return false;
            }

            openness = eyePoseState.rightEyeOpenness;
            return true;
        }

        /// <summary>
        ///  Get left eye pose tracking status.
        /// </summary>
        /// <param name="status">Output param, 1 mean tracked, 0 mean not tracked </param>
        /// <returns>True if success</returns>
        public static bool GetleftEyePoseStatus(out int status)
        {
            // The default 0 is the same as the "not tracked" value, so failure and loss of
            // tracking look alike unless the bool is checked.
            status = 0;
            if (!EyeTracking())
            {
                return false;
            }

            var eyePoseState = new sxrEyePoseState();
            SxrResult result = PvrPlugin.pvr_GetEyePose(ref eyePoseState, 0);
            if ((result) != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("GetleftEyePoseStatus pvr_GetEyePose Failed code: {0}", result), "PvrUnitySDK");
                return false;
            }

            // The native int is passed through unchanged, so values other than 0 and 1 reach the
            // caller as they are.
            status = eyePoseState.leftEyePoseStatus;
            return true;
        }

        /// <summary>
        ///  Get right eye pose tracking status.
        /// </summary>
        /// <param name="status">Output param, 1 mean tracked, 0 mean not tracked </param>
        /// <returns>True if success</returns>
        public static bool GetRightEyePoseStatus(out int status)
        {
            // The default 0 doubles as "not tracked", the same as for the left eye.
            status = 0;
            if (!EyeTracking())
            {
                return false;
            }

            var eyePoseState = new sxrEyePoseState();
            SxrResult result = PvrPlugin.pvr_GetEyePose(ref eyePoseState, 0);
            if ((result) != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("GetRightEyePoseStatus pvr_GetEyePose Failed code: {0}", result), "PvrUnitySDK");
                return false;
            }

            status = eyePoseState.rightEyePoseStatus;
            return true;
        }

        /// <summary>
        ///  Get combined eye pose tracking status.
        /// </summary>
        /// <param name="status">Output param, 1 mean tracked, 0 mean not tracked </param>
        /// <returns>True if success</returns>
        public static bool GetCombinedEyePoseStatus(out int status)
        {
            // The default 0 doubles as "not tracked" for the combined status as well.
            status = 0;
            if (!EyeTracking())
            {
                return false;
            }

            var eyePoseState = new sxrEyePoseState();
            SxrResult result = PvrPlugin.pvr_GetEyePose(ref eyePoseState, 0);
            if ((result) != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("GetCombinedEyePoseStatus pvr_GetEyePose Failed code: {0}", result), "PvrUnitySDK");
                return false;
            }

            status = eyePoseState.combinedEyePoseStatus;
            return true;
        }

        /// <summary>
        ///  Get the position of the left eye per frame.
        /// </summary>
        /// <param name="position">Output param, position </param>
        /// <returns>True if success</returns>
        public static bool GetLeftEyePositionGuide(out Vector3 position)
        {
            // Reads the per-frame left eye position from leftEyePositionGuide; the default zero
            // vector is kept on failure.
            position = Vector3.zero;
            if (!EyeTracking())
            {
                return false;
            }

            var eyePoseState = new sxrEyePoseState();
            SxrResult result = PvrPlugin.pvr_GetEyePose(ref eyePoseState, 0);
            if ((result) != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("GetLeftEyePositionGuide pvr_GetEyePose Failed code: {0}", result), "PvrUnitySDK");
                return false;
            }
            position = FloatArrayToVecter3(eyePoseState.leftEyePositionGuide);
            return true;
        }

        /// <summary>
        ///  Get the position of the right eye per frame.
        /// </summary>
        /// <param name="position">Output param, position </param>
        /// <returns>True if success</returns>
        public static bool GetRightEyePositionGuide(out Vector3 position)
        {
            // Reads the per-frame right eye position from rightEyePositionGuide; the default zero
            // vector is kept on failure.
            position = Vector3.zero;
            if (!EyeTracking())
            {
                return false;
            }

            var eyePoseState = new sxrEyePoseState();
            SxrResult result = PvrPlugin.pvr_GetEyePose(ref eyePoseState, 0);
            if ((result) != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("GetRightEyePositionGuide pvr_GetEyePose Failed code: {0}", result), "PvrUnitySDK");
                return false;
            }
            position = FloatArrayToVecter3(eyePoseState.rightEyePositionGuide);
            return true;
        }

        /// <summary>
        /// Get foveated gaze direction
        /// </summary>
        /// <param name="direction">Output param, the direction where the user is looking, relative to the headset</param>
        /// <returns>True if success</returns>
        public static bool GetFoveatedGazeDirection(out Vector3 direction)
        {
            // Reads foveatedEyeGazeVector, a field separate from the combined gaze vector, so the
            // two getters can return different directions.
            direction = Vector3.zero;
            if (!EyeTracking())
            {
                return false;
            }

            var eyePoseState = new sxrEyePoseState();
            SxrResult result = PvrPlugin.pvr_GetEyePose(ref eyePoseState, 0);
            if ((result) != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("GetFoveatedGazeDirection pvr_GetEyePose Failed code: {0}", result), "PvrUnitySDK");
                return false;
            }

            direction = FloatArrayToVecter3(eyePoseState.foveatedEyeGazeVector);
            return true;
        }

        /// <summary>
        ///  Get foveated gaze tracking state
        /// </summary>
        /// <param name="state">Output param </param>
        /// <returns>True if success</returns>
        public static bool GetFoveatedGazeTrackingState(out int state)
        {
            // The foveated gaze state is copied as a raw int with no mapping in this class, and 0
            // is returned on failure.
            state = 0;
            if (!EyeTracking())
            {
                return false;
            }

            var eyePoseState = new sxrEyePoseState();
            SxrResult result = PvrPlugin.pvr_GetEyePose(ref eyePoseState, 0);
            if ((result) != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("GetFoveatedGazeTrackingState pvr_GetEyePose Failed code: {0}", result), "PvrUnitySDK");
                return false;
            }

            state = eyePoseState.foveatedEyeGazeState;
            return true;
        }

        /// <summary>
        /// Enables or disables eye tracking.
        /// </summary>
        /// <param name="enable">True to enable eye tracking</param>
        public static void SetEyeTrackingEnable(bool enable)
        {
            // Passes the flag straight to the plugin and ignores any result; PvrLoader.Initialize
            // and PvrManager.Awake both call it, so the later call decides the final state.
            PvrPlugin.pvr_SetEyeTrackingEnable(enable);
        }

        /// <summary>
        /// Uses only elements 0, 1 and 2: any extra elements are ignored, a shorter array throws
        /// IndexOutOfRangeException and null throws NullReferenceException.
        /// </summary>
        public static Vector3 FloatArrayToVecter3(float[] FloatArray)
        {
            return new Vector3(FloatArray[0], FloatArray[1], FloatArray[2]);
        }

        /// <summary>
        /// Always returns true, so the failures callers see come only from the native query or the
        /// device lookup.
        /// </summary>
        private static bool EyeTracking()
        {
            return true;
        }
    }
}
