/*
 * Checks that devices reported on the XRInput interface with Belmetro product names get the
 * Belmetro controller and HMD layouts, whose controls resolve by name and alias. Checks that the
 * UserInput component on an active rig writes one log line per hand input change and nothing once
 * disabled. Report is the shared way in: it adds a device from a description and can tag it with a
 * hand usage.
 */
using System;
using Unity.XR.Belmetro.Input;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Layouts;
using UnityEngine.InputSystem.LowLevel;
using Xunit;

namespace Belmetro.Tests
{
    public class InputTests
    {
        /// <summary>
        /// The product name in the description selects the layout; the optional usage, such as
        /// LeftHand, is set after the device exists.
        /// </summary>
        static InputDevice Report(string product, string usage = null)
        {
            var device = InputSystem.AddDevice(new InputDeviceDescription { interfaceName = "XRInput", product = product });
            if (usage != null)
                InputSystem.SetDeviceUsage(device, usage);
            return device;
        }

        [Fact]
        public void ReportedDevicesGetTheBelmetroLayoutsWithControlsByNameAndAlias()
        {
            using (new XrSession())
            {
                var controller = Assert.IsType<BelmetroController>(Report("Belmetro Left Hand"));
                var hmd = Assert.IsType<BelmetroHMD>(Report("Belmetro HMD"));

                // Controls answer to aliases as well as names: Joystick finds the thumbstick and X
                // the primary button. The lowercase deviceistracked still finds isTracked, since
                // Input System lookups ignore case.
                Assert.Same(controller.thumbstick, controller.GetChildControl<Vector2Control>("Joystick"));
                Assert.Same(controller.primaryButton, controller.GetChildControl<ButtonControl>("X"));
                Assert.Same(controller.trackingState, controller.GetChildControl<IntegerControl>("controllerTrackingState"));
                Assert.Same(hmd.isTracked, hmd.GetChildControl<ButtonControl>("deviceistracked"));
                Assert.NotNull(hmd.centerEyeAngularAcceleration);
                // An unknown control name throws. So does a device matching no Belmetro layout,
                // whether by product or by interface: HID is refused even with a Belmetro product
                // name.
                Assert.Throws<ArgumentException>(() => controller.GetChildControl<ButtonControl>("nothing"));
                Assert.Throws<ArgumentException>(() => Report("Other Left Hand"));
                Assert.Throws<ArgumentException>(() => InputSystem.AddDevice(new InputDeviceDescription { interfaceName = "HID", product = "Belmetro HMD" }));
            }
        }

        [Fact]
        public void UserInputLogsEachHandsInputsAndNothingWhileDisabled()
        {
            using (var xr = new XrSession())
            using (var log = new LogCapture())
            {
                var left = (BelmetroController)Report("Belmetro Left Hand", "LeftHand");
                var right = (BelmetroController)Report("Belmetro Right Hand", "RightHand");
                var rig = xr.Create("XR Rig");
                var userInput = rig.AddComponent<UserInput>();
                rig.SetActive(true);
                Host.Frame(0.1f);

                InputState.Change(left.primaryButton, 1f);
                InputState.Change(left.primaryButton, 0f);
                InputState.Change(right.thumbstick, new Vector2(0.5f, -0.25f));
                InputState.Change(left.trigger, 0.75f);
                // Each change gives one line, so pressing and releasing X give two. The right
                // thumbstick value prints with two decimals, as (0.50, -0.25).
                Assert.Equal(new[] { "X button down", "X button up", "Joystick right value:(0.50, -0.25)", "Trigger left value:0.75" },
                    log.Lines.ConvertAll(line => line.text));

                log.Lines.Clear();
                // With the component disabled, neither a button press nor a grip change logs
                // anything.
                userInput.enabled = false;
                InputState.Change(left.primaryButton, 1f);
                InputState.Change(right.grip, 0.5f);
                Assert.Empty(log.Lines);
            }
        }
    }
}
