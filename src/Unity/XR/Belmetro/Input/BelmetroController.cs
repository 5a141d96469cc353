/*
 * Defines an Input System layout for a hand controller with rumble, in which each public property
 * is a control whose name comes from the property and whose aliases come from its attribute. A
 * binding can address a control by either the property name or any of its aliases. Once the
 * device's control tree is built, FinishSetup binds each property to the child control of the same
 * name. Every string passed to GetChildControl must match its property name, because a mismatch
 * makes the lookup fail when the device is created.
 */
namespace Unity.XR.Belmetro.Input
{
    using UnityEngine;
    using UnityEngine.Scripting;
    using UnityEngine.InputSystem;
    using UnityEngine.InputSystem.Controls;
    using UnityEngine.InputSystem.LowLevel;
    using UnityEngine.InputSystem.Layouts;
    using UnityEngine.InputSystem.XR;

    /// <summary>
    /// The common usages let one layout serve both hands, so a binding can target one side, as in
    /// &lt;BelmetroController&gt;{LeftHand}/trigger. Preserve keeps the members from being stripped
    /// by the linker, because the Input System finds them by reflection.
    /// </summary>
    [Preserve, InputControlLayout(displayName = "Belmetro Controller", commonUsages = new[] { "LeftHand", "RightHand" })]
    public class BelmetroController : XRControllerWithRumble
    {
        // A two-axis control, so bindings can address it as thumbstick/x or thumbstick/y, or
        // through the Primary2DAxis and Joystick aliases.
        [Preserve, InputControl(aliases = new[]
        {
            "Primary2DAxis",
            "Joystick"
        })]
        public Vector2Control thumbstick { get; private set; }
        // Without aliases the control is reached only by the property name.
        [Preserve, InputControl]
        public AxisControl trigger { get; private set; }
        [Preserve, InputControl]
        public AxisControl grip { get; private set; }

        /// <summary>XRController.primaryButton</summary>
        [Preserve, InputControl(aliases = new[]
        {
            "A",
            "X"
        })]
        public ButtonControl primaryButton { get; private set; }

        /// <summary>XRController.secondaryButton</summary>
        [Preserve, InputControl(aliases = new[]
        {
            "B",
            "Y"
        })]
        public ButtonControl secondaryButton { get; private set; }

        /// <summary>XRController.gripPressed</summary>
        [Preserve, InputControl(aliases = new[]
        {
            "GripButton",
            "GripPress",
        })]
        public ButtonControl gripPressed { get; private set; }

        // A single alias, so GripTouch and gripTouched resolve to the same control.
        [Preserve, InputControl(aliases = new[]

        {
            "GripTouch",
        })]

        public ButtonControl gripTouched { get; private set; }
 
        /// <summary>XRController.primary2DAxisClick</summary>
        [Preserve, InputControl(aliases = new[]
        {
            "Primary2DAxisClick",
            "JoystickPress"
        })]
        public ButtonControl thumbstickclick { get; private set; }

        /// <summary>XRController.primaryTouch</summary>
        [Preserve, InputControl(aliases = new[]
        {
            "ATouch",
            "XTouch"
        })]
        public ButtonControl primaryTouched { get; private set; }

        /// <summary>XRController.secondaryTouch</summary>
        [Preserve, InputControl(aliases = new[]
        {
            "BTouch",
            "YTouch"
        })]
        public ButtonControl secondaryTouched { get; private set; }

        // The touch and press states of the trigger are separate buttons from the analog trigger
        // axis.
        [Preserve, InputControl(aliases = new[] { "TriggerTouch" })]

        public ButtonControl triggerTouched { get; private set; }

        [Preserve, InputControl(aliases = new[] { "TriggerPress" })]

        public ButtonControl triggerPressed { get; private set; }

        // The Menu alias differs from the property name only in case.
        [Preserve, InputControl(aliases = new[]
        {
            "Menu"
        })]
        public ButtonControl menu { get; private set; }

        /// <summary>XRController.primary2DAxisTouch</summary>
        [Preserve, InputControl(aliases = new[]
        {
            "JoystickTouch"
        })]
        public ButtonControl touchpadTouched { get; private set; }

        // This control is separate from touchpadTouched, which carries the JoystickTouch alias.
        [Preserve, InputControl(aliases = new[]
        {
            "ThumbRestTouch"
        })]
        public ButtonControl thumbstickTouched { get; private set; }


        // An integer control, unlike isTracked, which is exposed as a button.
        [Preserve, InputControl(aliases = new[]
        {
            "controllerTrackingState"
        })]
        public IntegerControl trackingState { get; private set; }

        [Preserve, InputControl(aliases = new[]
        {
            "ControllerIsTracked"
        })]
        public ButtonControl isTracked { get; private set; }

        // The pose controls below each carry one alias with a controller prefix, so bindings
        // written against those names still resolve.
        [Preserve, InputControl(aliases = new[]
        {
            "controllerPosition"
        })]
        public Vector3Control devicePosition { get; private set; }

        [Preserve, InputControl(aliases = new[]
        {
            "controllerRotation"
        })]
        public QuaternionControl deviceRotation { get; private set; }

        [Preserve, InputControl(aliases = new[]
        {
            "controllerVelocity"
        })]
        public Vector3Control deviceVelocity { get; private set; }

        [Preserve, InputControl(aliases = new[]
        {
            "controllerAngularVelocity"
        })]
        public Vector3Control deviceAngularVelocity { get; private set; }

        [Preserve, InputControl(aliases = new[]
        {
            "controllerAcceleration"
        })]
        public Vector3Control deviceAcceleration { get; private set; }

        [Preserve, InputControl(aliases = new[]
        {
            "controllerAngularAcceleration"
        })]
        public Vector3Control deviceAngularAcceleration { get; private set; }

        // Runs after the control hierarchy exists, which is when the child lookups can succeed.
        protected override void FinishSetup()
        {
            // Runs first so the base classes finish their own setup, including the controls they
            // declare, before this class reads its children.
            base.FinishSetup();

            // Each name is the property name, because no control attribute here sets its own name.
            thumbstick = GetChildControl<Vector2Control>("thumbstick");
            trigger = GetChildControl<AxisControl>("trigger");
            triggerTouched = GetChildControl<ButtonControl>("triggerTouched");
            gripTouched = GetChildControl<ButtonControl>("gripTouched");
            grip = GetChildControl<AxisControl>("grip");
            menu = GetChildControl<ButtonControl>("menu");
            touchpadTouched = GetChildControl<ButtonControl>("touchpadTouched");
            primaryButton = GetChildControl<ButtonControl>("primaryButton");
            secondaryButton = GetChildControl<ButtonControl>("secondaryButton");

            gripPressed = GetChildControl<ButtonControl>("gripPressed");
            thumbstickclick = GetChildControl<ButtonControl>("thumbstickclick");
            primaryTouched = GetChildControl<ButtonControl>("primaryTouched");
            secondaryTouched = GetChildControl<ButtonControl>("secondaryTouched");
            thumbstickTouched = GetChildControl<ButtonControl>("thumbstickTouched");
            triggerPressed = GetChildControl<ButtonControl>("triggerPressed");

            // The tracking and pose controls are bound last; their order among the lookups does
            // not affect the result.
            trackingState = GetChildControl<IntegerControl>("trackingState");
            isTracked = GetChildControl<ButtonControl>("isTracked");
            devicePosition = GetChildControl<Vector3Control>("devicePosition");
            deviceRotation = GetChildControl<QuaternionControl>("deviceRotation");
            deviceVelocity = GetChildControl<Vector3Control>("deviceVelocity");
            deviceAngularVelocity = GetChildControl<Vector3Control>("deviceAngularVelocity");
            deviceAcceleration = GetChildControl<Vector3Control>("deviceAcceleration");
            deviceAngularAcceleration = GetChildControl<Vector3Control>("deviceAngularAcceleration");

        }
    }
}
