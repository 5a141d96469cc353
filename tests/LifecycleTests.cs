/*
 * Exercises the XR loader and PvrManager, each test in a fresh XrSession. It covers subsystem
 * creation and teardown, one-time recentering on scene loads, settings handed to the headset, and
 * the foveation, eye-tracking and camera-permission work done in Awake. It also covers focus,
 * pause and quit handling and the Instance lookup. Results are read from Headset state, subsystem
 * running flags or lines captured by LogCapture.
 */
using BelmetroXRPlugin;
using Unity.XR.Belmetro;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.SceneManagement;
using Xunit;

namespace Belmetro.Tests
{
    public class LifecycleTests
    {
        [Fact]
        public void LoaderCreatesStartsStopsAndDestroysBothSubsystems()
        {
            // Constructing the session already runs InitializeLoaderSync, so both subsystems exist
            // before any start call.
            using (var xr = new XrSession())
            {
                Assert.NotNull(xr.Loader.displaySubsystem);
                Assert.NotNull(xr.Loader.inputSubsystem);

                xr.Manager.StartSubsystems();
                Assert.True(xr.Loader.displaySubsystem.running && xr.Loader.inputSubsystem.running);

                xr.Manager.StopSubsystems();
                Assert.False(xr.Loader.displaySubsystem.running || xr.Loader.inputSubsystem.running);

                // Deinitializing the loader is expected to drop both subsystem references, not
                // just stop them.
                xr.Manager.DeinitializeLoader();
                Assert.Null(xr.Loader.displaySubsystem);
                Assert.Null(xr.Loader.inputSubsystem);
            }
        }

        [Fact]
        public void RecenterRunsOnceWhenTheSceneOfBuildIndexOneLoads()
        {
            using (var xr = new XrSession())
            using (var log = new LogCapture())
            {
                xr.Manager.StartSubsystems();
                SceneManager.LoadScene(0);
                // Loading the scene at build index 0 must leave no TryRecenter line at all.
                Assert.DoesNotContain(log.Lines, line => line.text.Contains("TryRecenter"));

                // Two loads of index 1 still yield exactly one TryRecenterTrue line, so
                // recentering is a one-time step rather than one per load.
                SceneManager.LoadScene(1);
                SceneManager.LoadScene(1);
                Assert.Single(log.Lines, line => line.text == "[PvrUnitySDK]TryRecenterTrue");
            }
        }

        [Fact]
        public void LoaderHandsTheSettingsToTheHeadset()
        {
            // The settings are filled in before the session exists, and the test expects the
            // headset to have received them by the end of loader initialization, with no further
            // call.
            var settings = ScriptableObject.CreateInstance<PvrSettings>();
            settings.stereoRenderingMode = PvrSettings.StereoRenderingMode.Multiview;
            settings.protectedContext = true;
            settings.eyeTracking = true;
            QualitySettings.activeColorSpace = ColorSpace.Linear;
            try
            {
                using (new XrSession())
                {
                    Headset.Told told = Headset.GetTold();
                    Assert.True(told.settingsReceived);
                    Assert.Equal(PvrSettings.StereoRenderingMode.Multiview, told.settings.StereoRenderingMode);
                    Assert.Equal(ColorSpace.Linear, told.settings.colorSpace);
                    Assert.True(told.settings.protectedContext);
                    Assert.True(told.eyeTrackingEnabled);
                }
            }
            finally
            {
                // Clearing the static settings instance keeps this Multiview, eye-tracking
                // configuration out of later tests, which share process-wide state.
                PvrSettings.s_Settings = null;
            }
        }

        [Fact]
        public void ManagerAwakeAppliesFoveationAndEyeTrackingAndAsksForTheCamera()
        {
            using (var xr = new XrSession())
            using (var log = new LogCapture())
            {
                var rig = xr.Create("XR Rig");
                var manager = rig.AddComponent<PvrManager>();
                manager.foveationLevel = FoveationLevel.High;
                manager.eyeTracking = true;
                // The rig is created inactive so these fields are set before Awake runs on
                // activation.
                rig.SetActive(true);

                Assert.Equal(FoveationLevel.High, PvrFoveationRendering.GetFoveationLevel());
                Assert.True(Headset.GetTold().eyeTrackingEnabled);
                // Awake leaves a camera permission request pending rather than granted, and
                // answering it with a denial must log the denial callback line.
                Assert.False(Permission.HasUserAuthorizedPermission(Permission.Camera));
                Permission.AnswerRequests(granted: false);
                Assert.True(log.Has("android.permission.CAMERA PermissionCallbacks_PermissionDenied"));
            }
        }

        [Fact]
        public void ManagerLeavesTheFoveationLevelAloneForNone()
        {
            using (var xr = new XrSession())
            {
                xr.Create("XR Rig").AddComponent<PvrManager>().gameObject.SetActive(true);

                // With the foveation level left at its default, the level read back stays Error,
                // showing Awake set none.
                Assert.Equal(FoveationLevel.Error, PvrFoveationRendering.GetFoveationLevel());
            }
        }

        [Fact]
        public void ManagerStopsAndStartsOnFocusAndPauseAndDeinitializesOnQuit()
        {
            using (var xr = new XrSession())
            {
                xr.Manager.StartSubsystems();
                xr.Create("XR Rig").AddComponent<PvrManager>().gameObject.SetActive(true);

                // Losing focus stops both subsystems and regaining it restarts both, while pausing
                // is checked only against the input subsystem.
                Host.SendMessage("OnApplicationFocus", false);
                Assert.False(xr.Loader.displaySubsystem.running || xr.Loader.inputSubsystem.running);
                Host.SendMessage("OnApplicationFocus", true);
                Assert.True(xr.Loader.displaySubsystem.running && xr.Loader.inputSubsystem.running);
                Host.SendMessage("OnApplicationPause", true);
                Assert.False(xr.Loader.inputSubsystem.running);
                Host.SendMessage("OnApplicationPause", false);
                Assert.True(xr.Loader.inputSubsystem.running);

                // Quitting deinitializes the loader, so the manager has no active loader and the
                // input subsystem reference is gone.
                Host.SendMessage("OnApplicationQuit");
                Assert.Null(xr.Manager.activeLoader);
                Assert.Null(xr.Loader.inputSubsystem);
            }
        }

        [Fact]
        public void InstanceFindsTheManagerOrLogsAnError()
        {
            using (var xr = new XrSession())
            using (var log = new LogCapture())
            {
                // Reading Instance before any PvrManager exists returns null and logs this exact
                // line at Error level.
                Assert.Null(PvrManager.Instance);
                Assert.True(log.Has("[PvrUnitySDK]PvrManager is not initialized,put the PvrManager.cs on your XR Origin or XR Rig", LogType.Error));

                var manager = xr.Create("XR Rig").AddComponent<PvrManager>();
                manager.gameObject.SetActive(true);
                Assert.Same(manager, PvrManager.Instance);
            }
        }
    }
}
