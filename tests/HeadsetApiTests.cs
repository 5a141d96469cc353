/*
 * Drives the static Pvr APIs over the headset's native library against the Headset class. Each
 * test sets headset state through Headset's setters, calls an API, then checks the API's return
 * values. It also checks what the headset was told, read back through GetTold, and, for refusals,
 * the lines LogCapture collected. The constructor resets the headset before every test, so no test
 * depends on another's values.
 */
using System;
using System.Runtime.InteropServices;
using BelmetroXRPlugin;
using Unity.XR.Belmetro;
using UnityEngine;
using Xunit;

namespace Belmetro.Tests
{
    /// <summary>The static APIs over the headset's native library, each reaching the headset.</summary>
    public class HeadsetApiTests
    {
        /// <summary>
        /// xUnit creates a new instance of this class for each test, so this reset runs before
        /// every test.
        /// </summary>
        public HeadsetApiTests() { Headset.Reset(); }

        [Fact]
        public void SystemReportsVersionRefreshRateDisplayTimeAndTakesLatencyAndTrackingSpace()
        {
            // The refresh rate is a float array property; one value of 72 Hz is given, and the
            // timing checks below derive from it.
            Headset.SetSystemPropertyFloats(pxrSystemPropertyType.PXRAPI_SYS_PROP_DISPLAY_REFRESH_RATE, new[] { 72f }, 1);

            Assert.Equal("1.0.0", PvrSystem.GetSDKVersion());
            Assert.Equal(72f, PvrSystem.GetSystemDisplayFrequency());
            // 2000 / 72 ≈ 27.778 is two 72 Hz frame periods in milliseconds, compared to three
            // decimals. With extra latency on, the check after it expects 3000 / 72 ≈ 41.667, one
            // period more.
            Assert.Equal(2000f / 72f, PvrSystem.GetPredictedDisplayTime(), 3);
            Assert.True(PvrSystem.SetExtraLatencyMode(pxrExtraLatencyMode.PXRAPI_EXTRA_LATENCY_MODE_ON));
            Assert.Equal(3000f / 72f, PvrSystem.GetPredictedDisplayTime(), 3);
            Assert.True(PvrSystem.SetTrackingSpace(pxrTrackingSpace.PXRAPI_TRACKING_SPACE_LOCAL_FLOOR));
            // GetTold reads back what the APIs passed on to the headset, here the tracking space
            // just set.
            Assert.Equal(pxrTrackingSpace.PXRAPI_TRACKING_SPACE_LOCAL_FLOOR, Headset.GetTold().trackingSpace);
        }

        [Fact]
        public void SystemRefusalsAreFalseOrMinusOneWithAnErrorLog()
        {
            using (var log = new LogCapture())
            {
                // 7 is no member of either enum; each setter returns false and logs the headset's
                // SXR_ERROR_UNSUPPORTED code as an error.
                Assert.False(PvrSystem.SetTrackingSpace((pxrTrackingSpace)7));
                Assert.False(PvrSystem.SetExtraLatencyMode((pxrExtraLatencyMode)7));
                // No refresh rate was given to the headset after the reset, and the predicted
                // display time comes back as -1 with its own error line.
                Assert.Equal(-1f, PvrSystem.GetPredictedDisplayTime());

                // The refused call leaves the tracking space at LOCAL, its value after the reset.
                Assert.Equal(pxrTrackingSpace.PXRAPI_TRACKING_SPACE_LOCAL, Headset.GetTold().trackingSpace);
                Assert.True(log.Has("[PvrUnitySDK]Failed at SetTrackingSpace code: SXR_ERROR_UNSUPPORTED", LogType.Error));
                Assert.True(log.Has("[PvrUnitySDK]Failed at SetExtraLatencyMode code: SXR_ERROR_UNSUPPORTED", LogType.Error));
                Assert.True(log.Has("[PvrUnitySDK]GetPredictedDisplayTime Failed", LogType.Error));
            }
        }

        [Fact]
        public void BoundaryIsSwitchedShownAndGivesThePlayAreaCorners()
        {
            PvrBoundary.SetEnabled(true);
            PvrBoundary.SetVisible(true);
            Assert.True(PvrBoundary.EnableSeeThroughManual(true));
            Headset.SetBoundaryParameters(new[] { -1f, 0f, -2f }, new[] { 1.5f, 2f, 3f }, 0.5f);

            Assert.True(PvrBoundary.GetEnabled());
            Headset.Told told = Headset.GetTold();
            Assert.True(told.boundaryVisible && told.seeThrough);
            // Trace: x and y pass through, while the z values -2 and 3 are negated and exchanged.
            // That gives -3 for the first corner and 2 for the second, so the first corner holds
            // the smaller value on every axis.
            Assert.Equal(new[] { new Vector3(-1f, 0f, -3f), new Vector3(1.5f, 2f, 2f) }, PvrBoundary.GetGeometry(BoundaryType.PlayArea));
            // Only the play area has corners here; the outer boundary comes back empty.
            Assert.Empty(PvrBoundary.GetGeometry(BoundaryType.OuterBoundary));
        }

        [Fact]
        public void BoundaryWithoutParametersWarnsAndGivesNoCorners()
        {
            using (var log = new LogCapture())
            {
                // Without SetBoundaryParameters after the reset, the headset answers unsupported.
                // The API logs a warning rather than an error and gives no corners.
                Assert.Empty(PvrBoundary.GetGeometry(BoundaryType.PlayArea));

                Assert.True(log.Has("[PvrUnitySDK]Get Boundary Parameters Failed, code: SXR_ERROR_UNSUPPORTED", LogType.Warning));
            }
        }

        [Fact]
        public void FoveationLevelReadsBackAsSet()
        {
            PvrFoveationRendering.SetFoveationLevel(FoveationLevel.Med);

            Assert.Equal(FoveationLevel.Med, PvrFoveationRendering.GetFoveationLevel());
        }

        [Fact]
        public void InputVibratesReportsConnectionAndControllerTypes()
        {
            // Right after the reset, the right controller reports type H1.
            Assert.Equal(PvrControllerType.H1, PvrInput.GetControllerDeviceType(PvrController.RightController));

            // Strength 2.7 reaches the headset as 2, with the fraction dropped, and 300 is kept.
            // Both land in slot 1, the right controller's.
            PvrInput.SetControllerVibration(2.7f, 300, PvrController.RightController);
            Headset.SetControllerConnection(PvrController.LeftController, sxrControllerConnectionState.kConnected);
            // kConnecting does not count as connected, as the asserts below show; kConnected does.
            Headset.SetControllerConnection(PvrController.RightController, sxrControllerConnectionState.kConnecting);
            Headset.SetControllerTypes(PvrControllerType.H0, PvrControllerType.F1C);

            Headset.Told told = Headset.GetTold();
            Assert.Equal((2, 300), (told.vibrationStrength[1], told.vibrationTime[1]));
            Assert.True(PvrInput.IsControllerConnected(PvrController.LeftController));
            Assert.False(PvrInput.IsControllerConnected(PvrController.RightController));
            Assert.Equal(PvrControllerType.H0, PvrInput.GetControllerDeviceType(PvrController.LeftController));
            Assert.Equal(PvrControllerType.F1C, PvrInput.GetControllerDeviceType(PvrController.RightController));
        }

        [Fact]
        public void EyeTrackingGettersReturnTheHeadsetsEyePose()
        {
            // The fields carry different values, so each getter below can be matched to the one
            // field it reads.
            var pose = new sxrEyePoseState
            {
                combinedEyePoseStatus = 1,
                leftEyeGazePoint = new[] { 1f, 2f, 3f }, rightEyeGazePoint = new[] { 4f, 5f, 6f }, combinedEyeGazePoint = new[] { 7f, 8f, 9f },
                leftEyeGazeVector = new[] { 0f, 0f, 1f }, rightEyeGazeVector = new[] { 0f, 1f, 0f }, combinedEyeGazeVector = new[] { 1f, 0f, 0f },
                rightEyeOpenness = 0.25f,
                leftEyePositionGuide = new float[3], rightEyePositionGuide = new[] { 0.1f, 0.2f, 0.3f },
                foveatedEyeGazeState = 2, foveatedEyeGazeVector = new[] { 0f, -1f, 0f },
            };
            Headset.SetEyePose(ref pose);
            // Eye tracking is switched on after the pose is stored; the getters read that stored
            // pose.
            PvrEyeTracking.SetEyeTrackingEnable(true);

            Assert.True(PvrEyeTracking.GetCombineEyeGazePoint(out Vector3 point));
            Assert.Equal(new Vector3(7f, 8f, 9f), point);
            Assert.True(PvrEyeTracking.GetRightEyeGazeVector(out Vector3 vector));
            Assert.Equal(new Vector3(0f, 1f, 0f), vector);
            Assert.True(PvrEyeTracking.GetRightEyeOpenness(out float openness));
            Assert.Equal(0.25f, openness);
            Assert.True(PvrEyeTracking.GetCombinedEyePoseStatus(out int status));
            Assert.Equal(1, status);
            Assert.True(PvrEyeTracking.GetRightEyePositionGuide(out Vector3 guide));
            Assert.Equal(new Vector3(0.1f, 0.2f, 0.3f), guide);
            Assert.True(PvrEyeTracking.GetFoveatedGazeDirection(out Vector3 direction));
            Assert.Equal(new Vector3(0f, -1f, 0f), direction);
        }

        [Fact]
        public void EyeTrackingGettersFailWithAnErrorLogWhileEyeTrackingIsOff()
        {
            using (var log = new LogCapture())
            {
                PvrEyeTracking.SetEyeTrackingEnable(false);

                // With eye tracking off, the getter returns false, leaves the out vector at zero
                // and logs pvr_GetEyePose's SXR_ERROR_VRMODE_NOT_STARTED code.
                Assert.False(PvrEyeTracking.GetLeftEyeGazePoint(out Vector3 point));
                Assert.Equal(Vector3.zero, point);
                Assert.True(log.Has("[PvrUnitySDK]GetLeftEyeGazePoint pvr_GetEyePose Failed code: SXR_ERROR_VRMODE_NOT_STARTED", LogType.Error));
            }
        }

        [Fact]
        public void SystemPropertiesReturnEveryValueAndFloatPropertiesReachTheHeadset()
        {
            Headset.SetSystemPropertyFloats(pxrSystemPropertyType.PXRAPI_SYS_PROP_SUPPORTED_DISPLAY_REFRESH_RATES, new[] { 60f, 72f, 90f }, 3);
            Headset.SetSystemPropertyInts(pxrSystemPropertyType.PXRAPI_SYS_PROP_SUPPORTED_SWAPCHAIN_FORMATS, new[] { 5, 6 }, 2);
            Headset.SetSystemPropertyInts(pxrSystemPropertyType.PXRAPI_SYS_PROP_DISPLAY_PIXELS_WIDE, new[] { 3840 }, 1);
            Headset.SetSystemPropertyString(pxrSystemPropertyType.PXRAPI_SYS_PROP_DEVICE_OS_VERSION, "12");

            var rates = new float[3];
            // The array getters fill the caller's array and return the number of values: 3 here, 2
            // for the formats.
            Assert.Equal(3, PvrPlugin.pvr_GetSystemPropertyFloatArray(pxrSystemPropertyType.PXRAPI_SYS_PROP_SUPPORTED_DISPLAY_REFRESH_RATES, ref rates, 3));
            Assert.Equal(new[] { 60f, 72f, 90f }, rates);
            var formats = new int[2];
            Assert.Equal(2, PvrPlugin.pvr_GetSystemPropertyInt64Array(pxrSystemPropertyType.PXRAPI_SYS_PROP_SUPPORTED_SWAPCHAIN_FORMATS, ref formats, 2));
            Assert.Equal(new[] { 5, 6 }, formats);
            Assert.Equal(3840, PvrPlugin.pvr_GetSystemPropertyInt(pxrSystemPropertyType.PXRAPI_SYS_PROP_DISPLAY_PIXELS_WIDE));
            // The single-value float getter on the refresh-rate array property gives its first
            // element, 60.
            Assert.Equal(60f, PvrPlugin.pvr_GetSystemPropertyFloat(pxrSystemPropertyType.PXRAPI_SYS_PROP_SUPPORTED_DISPLAY_REFRESH_RATES));
            // The string getter returns a pointer to ANSI text, turned back into a string with
            // Marshal.PtrToStringAnsi.
            Assert.Equal("12", Marshal.PtrToStringAnsi(PvrPlugin.pvr_GetSystemPropertyString(pxrSystemPropertyType.PXRAPI_SYS_PROP_DEVICE_OS_VERSION)));

            PvrPlugin.pvr_SetPropertyFloat(pxrPropertyType.PXRAPI_FOVEATION_LEVEL, 0.75f);
            // Setting the foveation level with pvr_SetPropertyFloat shows up as 0.75 in the first
            // of the headset's recorded float properties.
            Assert.Equal(0.75f, Headset.GetTold().floatProperties[0]);
        }
    }
}
