/*
 * Tests the controller-side components against XR devices reported through XrSession. It covers
 * the model manager choosing which child model is active, the effects component feeding controller
 * inputs to an Animator and toggling meshes by tracking, the eye-tracking head pose matrix, and
 * the ControllerStatus usage. Devices are added, tracked, untracked and removed between frames
 * driven by Host.Frame, and the session removes them with the test's objects at the end.
 */
using BelmetroXRPlugin;
using Unity.XR.Belmetro;
using UnityEngine;
using UnityEngine.XR;
using Xunit;

namespace Belmetro.Tests
{
    public class XRDeviceTests
    {
        /// <summary>
        /// Characteristics of the right-hand controller reported in the effects and status tests.
        /// </summary>
        const InputDeviceCharacteristics RightController = InputDeviceCharacteristics.Controller | InputDeviceCharacteristics.Right | InputDeviceCharacteristics.TrackedDevice;

        /// <summary>
        /// Parents a new active child to the given object, so it shows or hides with its parent
        /// while keeping its own activeSelf.
        /// </summary>
        static GameObject Child(string name, GameObject parent)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        [Fact]
        public void ModelManagerShowsTheModelOfTheReportedTypeAndRechoosesOnNodeEvents()
        {
            using (var xr = new XrSession())
            {
                var controller = xr.Create("Left");
                var models = controller.AddComponent<PvrControllerModelManager>();
                models.controller = PvrController.LeftController;
                models.crystal = Child("crystal", controller);
                models.h0 = Child("h0", controller);
                models.fuji = Child("fuji", controller);
                controller.SetActive(true);
                // With no hand device reported yet, one frame leaves only the crystal model
                // active.
                Host.Frame(0.1f);
                Assert.True(models.crystal.activeSelf);
                Assert.False(models.h0.activeSelf || models.fuji.activeSelf);

                Headset.SetControllerTypes(PvrControllerType.F1C, PvrControllerType.H1);
                // Reporting the left-hand device is enough for the manager to rechoose at once,
                // without another frame, and it shows fuji for these types.
                var hand = xr.Report("Belmetro Left Hand", XRNode.LeftHand, InputDeviceCharacteristics.Left);
                Assert.True(models.fuji.activeSelf);
                Assert.False(models.crystal.activeSelf || models.h0.activeSelf);

                // After the type is set to the cast value 7 and the device loses tracking, no
                // model stays active.
                Headset.SetControllerTypes((PvrControllerType)7, PvrControllerType.H1);
                InputDevices.SetTracked(hand, false);
                Assert.False(models.crystal.activeSelf || models.h0.activeSelf || models.fuji.activeSelf);
            }
        }

        [Fact]
        public void EffectsFeedTheXRInputsToTheAnimatorAndShowTheMeshesOnlyWhileTracked()
        {
            using (var xr = new XrSession())
            {
                var hand = xr.Report("Belmetro Right Hand", XRNode.RightHand, RightController);
                InputDevices.SetFeatureValue(hand, CommonUsages.primary2DAxis, new Vector2(0.5f, -1f));
                InputDevices.SetFeatureValue(hand, CommonUsages.primary2DAxisTouch, true);
                InputDevices.SetFeatureValue(hand, CommonUsages.menuButton, false);
                InputDevices.SetFeatureValue(hand, CommonUsages.trigger, 0.75f);
                InputDevices.SetFeatureValue(hand, CommonUsages.primaryButton, true);
                var controller = xr.Create("Right");
                var animator = controller.AddComponent<Animator>();
                controller.AddComponent<PvrControllerEffects>().hand = PvrController.RightController;
                var mesh = Child("mesh", controller).AddComponent<MeshRenderer>();
                controller.SetActive(true);

                Host.Frame(0.1f);
                // Expected values: the 2D axis splits into x and y, true booleans become 1 and
                // false ones 0, the trigger passes through as 0.75, and SecondaryButton, never
                // set, reads 0.
                Assert.Equal((0.5f, -1f, 1f, 0f, 0.75f, 1f, 0f), (animator.GetFloat("x"), animator.GetFloat("y"), animator.GetFloat("Primary2DAxisTouch"),
                    animator.GetFloat("MenuButton"), animator.GetFloat("Trigger"), animator.GetFloat("PrimaryButton"), animator.GetFloat("SecondaryButton")));
                Assert.True(mesh.enabled);

                // Mesh visibility follows tracking frame by frame: off one frame after tracking is
                // lost, back on after it returns.
                InputDevices.SetTracked(hand, false);
                Host.Frame(0.1f);
                Assert.False(mesh.enabled);
                InputDevices.SetTracked(hand, true);
                Host.Frame(0.1f);
                Assert.True(mesh.enabled);

                // After the device is removed and a new one is reported on the same node, the next
                // frame reads the new trigger value, so the component does not hold on to the old
                // device.
                InputDevices.Remove(hand);
                hand = xr.Report("Belmetro Right Hand", XRNode.RightHand, RightController);
                InputDevices.SetFeatureValue(hand, CommonUsages.trigger, 0.25f);
                Host.Frame(0.1f);
                Assert.Equal(0.25f, animator.GetFloat("Trigger"));
            }
        }

        [Fact]
        public void HeadPoseMatrixComesFromTheEyeTrackingHeadset()
        {
            using (var xr = new XrSession())
            using (var log = new LogCapture())
            {
                // Without a head device that has eye tracking, the call fails, outputs identity
                // and logs this error.
                Assert.False(PvrEyeTracking.GetHeadPosMatrix(out Matrix4x4 none));
                Assert.Equal(Matrix4x4.identity, none);
                Assert.True(log.Has("[PvrUnitySDK]GetEyeTrackingDevice Failed, get none eyeTracking device", LogType.Error));

                var head = xr.Report("Belmetro HMD", XRNode.Head, InputDeviceCharacteristics.HeadMounted | InputDeviceCharacteristics.EyeTracking);
                InputDevices.SetFeatureValue(head, CommonUsages.devicePosition, new Vector3(1f, 2f, 3f));
                InputDevices.SetFeatureValue(head, CommonUsages.deviceRotation, new Quaternion(0f, 1f, 0f, 0f));
                Assert.True(PvrEyeTracking.GetHeadPosMatrix(out Matrix4x4 pose));
                // The quaternion (0,1,0,0) is a 180 degree turn about Y, which negates the x and z
                // axes (m00 = m22 = -1), and the position (1,2,3) fills the translation column.
                Assert.Equal(new Matrix4x4 { m00 = -1f, m11 = 1f, m22 = -1f, m03 = 1f, m13 = 2f, m23 = 3f, m33 = 1f }, pose);
            }
        }

        [Fact]
        public void ControllerStatusIsReadThroughItsUsage()
        {
            using (var xr = new XrSession())
            {
                var hand = xr.Report("Belmetro Right Hand", XRNode.RightHand, RightController);
                // A freshly reported device has no ControllerStatus feature, so the read fails
                // until a bool with that name is set.
                Assert.False(hand.TryGetFeatureValue(PvrUsages.controllerStatus, out bool _));

                InputDevices.SetFeatureValue(hand, new InputFeatureUsage<bool>("ControllerStatus"), true);
                Assert.True(hand.TryGetFeatureValue(PvrUsages.controllerStatus, out bool status) && status);
            }
        }
    }
}
