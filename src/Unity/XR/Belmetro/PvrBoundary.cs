using System;
using UnityEngine;
using System.Runtime.InteropServices;
using UnityEngine.XR;

namespace Unity.XR.Belmetro
{
    /// <summary>
    /// Static wrapper over the native boundary calls; several getters return fixed values instead
    /// of querying the plugin.
    /// </summary>
    public class PvrBoundary
    {

        /// <summary>
        /// Reports whether the native boundary system is enabled.
        /// </summary>
        public static bool GetEnabled()
        {
            return PvrPlugin.pvr_IsBoundarySystemEnabled();
        }

        /// <summary>
        /// The value is passed to the native call unchanged, so its meaning follows
        /// pvr_SetBoundaryDisable rather than this method's name.
        /// </summary>
        public static void SetEnabled(bool value)
        {
            PvrPlugin.pvr_SetBoundaryDisable(value);
        }

        /// <summary>
        /// Always returns false regardless of device state.
        /// </summary>
        public static bool GetConfigured()
        {
            return false;
        }

        public static void SetVisible(bool value)
        {
            PvrPlugin.pvr_RequestBoundaryVisible(value);
        }

        /// <summary>
        /// Always returns false; visibility is set through SetVisible but is never read back.
        /// </summary>
        public static bool GetVisiable()
        {
            return false;
        }

        /// <summary>
        /// Gets if a tracked node is intersecting or past the boundary.
        /// </summary>
        /// <param name="node">Tracked node to test for intersectionity.</param>
        /// <param name="boundaryType">BoundaryType of the boundary to test for intersection against.</param>
        /// <returns>True if node is intersecting or past the boundary.</returns>
        public static bool TestNode(BoundaryTrackingNode node, BoundaryType boundaryType)
        {
            // Always reports no intersection for every node and boundary type.
            return false;
        }
        /// <summary>
        /// Checks the specified point in space to see if the boundary system has intersected.
        /// </summary>
        /// <param name="point">Vector of point in space to test the intersection.</param>
        /// <param name="boundaryType">BoundaryType of the boundary to test for intersection against.</param>
        /// <returns>True if the point has intersected the boundary.</returns>
        public static bool TestPoint(sxrVector3 point, BoundaryType boundaryType)
        {
            // Always reports no intersection for every point and boundary type.
            return false;
        }
        /// <summary>
        /// Copies the vector3s that define the boundary surface. Defines a rectangle 
        /// in the Play Area, and Unity will use it to create two triangles that appear 
        /// whenever the player approaches their limit. The Tracked Area is the whole 
        /// trackable region, so this function will return an empty vector.
        /// </summary>
        /// <param name="boundaryType">Which boundary to retrieve.</param>
        /// <returns>Array of Vector3s</returns>
        public static Vector3[] GetGeometry(BoundaryType boundaryType)
        {
            if (boundaryType == BoundaryType.PlayArea)
            {
                // Each native buffer holds three 4-byte floats, so its size is 3 * 4 = 12 bytes.
                float[] FloatArray0 = new float[3];
                float[] FloatArray1 = new float[3];
                float[] FloatArray2 = new float[3];
                IntPtr pArray0 = Marshal.AllocHGlobal(3 * 4);
                IntPtr pArray1 = Marshal.AllocHGlobal(3 * 4);
                IntPtr pArray2 = Marshal.AllocHGlobal(3 * 4);
                Vector3[] targetArray;
                // The result is checked only after the copies and frees, so buffers are always
                // released and read even on failure.
                SxrResult result = PvrPlugin.pvr_GetBoundaryParameters(pArray0, pArray1, pArray2);
                Marshal.Copy(pArray0, FloatArray0, 0, 3);
                Marshal.Copy(pArray1, FloatArray1, 0, 3);
                Marshal.Copy(pArray2, FloatArray2, 0, 3);

                Marshal.FreeHGlobal(pArray0);
                Marshal.FreeHGlobal(pArray1);
                Marshal.FreeHGlobal(pArray2);
                // The play area is returned as two corner points, not as the full list of triangle
                // vertices.
                targetArray = new Vector3[2];
                // On failure a warning is logged and no corners are returned.
                if (result != SxrResult.Success)
                {
                    PvrLog.LogWarning("Get Boundary Parameters Failed, code: " + result.ToString(), "PvrUnitySDK");
                    return new Vector3[0];
                }
                // The z values are taken crosswise and negated. For example, if FloatArray0 z is 1
                // and FloatArray1 z is 2, the corners get z = -2 and z = -1.
                targetArray[0] = new Vector3(FloatArray0[0], FloatArray0[1], -(FloatArray1[2]));
                targetArray[1] = new Vector3(FloatArray1[0], FloatArray1[1], -(FloatArray0[2]));
                return targetArray;
            }
            else
            {
                // Any other boundary type copies from a zero-length source, so the result is
                // always an empty array.
                sxrVector3[] tempArray = new sxrVector3[0];
                var ret = new Vector3[tempArray.Length];
                for (var i = 0; i < tempArray.Length; ++i)
                {
                    ret[i] = new Vector3
                    {
                        x = tempArray[i].x,
                        y = tempArray[i].y,
                        z = tempArray[i].z,
                    };
                }
                return ret;
            }


        }
        /// <summary>
        /// Gets the current width, height, and depth of whichever boundary you request. 
        /// If you request Play Area, you’ll get the dimensions of the free play area 
        /// that the user has defined during the Guardian setup process. If you request 
        /// Tracked Area, you’ll get the dimensions of the total area that the player is 
        /// allowed to move around in.
        /// </summary>
        /// <param name="boundaryType">Which boundary you want data on.</param>
        /// <returns>The overall dimensions of the boundary if it is configured.</returns>
        public static Vector3 GetDimensions(BoundaryType boundaryType)
        {
            // Built from a default struct, so every component is zero for any boundary type.
            sxrVector3 outDimensions = new sxrVector3();
            return new Vector3(outDimensions.x, outDimensions.y, outDimensions.z);
        }
        /// <summary>
        /// Checks whether the boundary system popup for user fitting is open for the specified target.
        /// </summary>
        /// <returns>0 if dialog is closed, 1 if the guardian setup dialog is opened, 2 if the user has gone out of bounds popup is opened.</returns>
        public static int GetDialogState()
        {
            // Always returns 0, meaning the dialog is closed.
            return 0;
        }
        /// <summary>
        /// true on success, false if the boundary system failed to initialize or there is no headset present.
        /// </summary>
        public static bool EnableSeeThroughManual(bool value)
        {
            // Turns the see-through background on or off; any non-success result is logged and
            // turned into false.
            SxrResult res = PvrPlugin.pvr_SetSeeThroughBackground(value);
            if (res != SxrResult.Success)
            {
                PvrLog.LogError(String.Format("Failed at SetTrackingSpace code: {0}", res), "PvrUnitySDK");
                return false;
            }
            return true;
        }
    }
}
