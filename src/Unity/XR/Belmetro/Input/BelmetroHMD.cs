#if UNITY_2019_3_OR_NEWER
using UnityEngine.Scripting;
#endif
using UnityEngine.InputSystem.Layouts;
using UnityEngine.InputSystem.XR;

namespace Unity.XR.Belmetro.Input
{
    // An XRHMD with tracking status

#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
    [InputControlLayout(displayName = "Belmetro Headset")]
    public class BelmetroHMD : XRHMD
    {
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.ButtonControl userPresence { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl(aliases = new[] { "devicetrackingstate" })]
        public UnityEngine.InputSystem.Controls.IntegerControl trackingState { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl(aliases = new[] { "deviceistracked" })]
        public UnityEngine.InputSystem.Controls.ButtonControl isTracked { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control devicePosition { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.QuaternionControl deviceRotation { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control deviceVelocity { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control deviceAngularVelocity { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control deviceAcceleration { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control deviceAngularAcceleration { get; private set; }

#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control leftEyePosition { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.QuaternionControl leftEyeRotation { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control leftEyeVelocity { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control leftEyeAngularVelocity { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control leftEyeAcceleration { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control leftEyeAngularAcceleration { get; private set; }

#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control rightEyePosition { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.QuaternionControl rightEyeRotation { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control rightEyeVelocity { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control rightEyeAngularVelocity { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control rightEyeAcceleration { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control rightEyeAngularAcceleration { get; private set; }

#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control centerEyePosition { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.QuaternionControl centerEyeRotation { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control centerEyeVelocity { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control centerEyeAngularVelocity { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control centerEyeAcceleration { get; private set; }
#if UNITY_2019_3_OR_NEWER
    [Preserve]
#endif
        [InputControl] public UnityEngine.InputSystem.Controls.Vector3Control centerEyeAngularAcceleration { get; private set; }

        protected override void FinishSetup()
        {
            base.FinishSetup();

            userPresence = GetChildControl<UnityEngine.InputSystem.Controls.ButtonControl>("userPresence");
            trackingState = GetChildControl<UnityEngine.InputSystem.Controls.IntegerControl>("trackingState");
            isTracked = GetChildControl<UnityEngine.InputSystem.Controls.ButtonControl>("isTracked");
            devicePosition = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("devicePosition");
            deviceRotation = GetChildControl<UnityEngine.InputSystem.Controls.QuaternionControl>("deviceRotation");
            deviceVelocity = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("deviceVelocity");
            deviceAngularVelocity = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("deviceAngularVelocity");
            deviceAcceleration = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("deviceAcceleration");
            deviceAngularAcceleration = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("deviceAngularAcceleration");
            leftEyePosition = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("leftEyePosition");
            leftEyeRotation = GetChildControl<UnityEngine.InputSystem.Controls.QuaternionControl>("leftEyeRotation");
            leftEyeVelocity = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("leftEyeVelocity");
            leftEyeAngularVelocity = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("leftEyeAngularVelocity");
            leftEyeAcceleration = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("leftEyeAcceleration");
            leftEyeAngularAcceleration = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("leftEyeAngularAcceleration");
            rightEyePosition = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("rightEyePosition");
            rightEyeRotation = GetChildControl<UnityEngine.InputSystem.Controls.QuaternionControl>("rightEyeRotation");
            rightEyeVelocity = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("rightEyeVelocity");
            rightEyeAngularVelocity = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("rightEyeAngularVelocity");
            rightEyeAcceleration = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("rightEyeAcceleration");
            rightEyeAngularAcceleration = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("rightEyeAngularAcceleration");
            centerEyePosition = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("centerEyePosition");
            centerEyeRotation = GetChildControl<UnityEngine.InputSystem.Controls.QuaternionControl>("centerEyeRotation");
            centerEyeVelocity = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("centerEyeVelocity");
            centerEyeAngularVelocity = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("centerEyeAngularVelocity");
            centerEyeAcceleration = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("centerEyeAcceleration");
            centerEyeAngularAcceleration = GetChildControl<UnityEngine.InputSystem.Controls.Vector3Control>("centerEyeAngularAcceleration");
        }
    }
}
