/*
 * Drives a controller model's Animator from live XR input and hides the model's meshes when the
 * controller loses tracking. Start maps the hand setting to an XR node and looks up the device.
 * Each frame, Update looks the device up again if needed and reads button and axis values into
 * fields through GetButtonState. It then pushes those values to the Animator in ChangeKeyEffects
 * and toggles every child MeshRenderer by the tracked flag.
 */
using UnityEngine;
using UnityEngine.XR;

namespace Unity.XR.Belmetro
{
    public class PvrControllerEffects : MonoBehaviour
    {
        /// <summary>
        /// Taken from the same GameObject in Start. If it is null, only the Animator step is
        /// skipped and mesh visibility still updates.
        /// </summary>
        private Animator ControllerAnimator;
        public PvrController hand;
        /// <summary>
        /// Stays at its default enum value when hand is neither the left nor the right controller,
        /// and that node is then queried every frame.
        /// </summary>
        XRNode node;
        Vector2 primary2DAxis;
        bool Primary2DAxisTouch;
        bool MenuButton;
        bool PrimaryButton;
        bool SecondaryButton;
        float Trigger;
        float Grip;
        private InputDevice device;
        bool tracked;
        // Start is called before the first frame update
        void Start()
        {
            ControllerAnimator = GetComponent<Animator>();
            switch (hand)
            {
                case PvrController.LeftController:
                    node = XRNode.LeftHand;
                    break;
                case PvrController.RightController:
                    node = XRNode.RightHand;
                    break;
                default:
                    break;
            }
            // Looked up again in Update while the handle is invalid, so a controller that connects
            // later is read too.
            device = InputDevices.GetDeviceAtXRNode(node);
        }

        // Update is called once per frame
        void Update()
        {
            if (!device.isValid)
            {
                device = InputDevices.GetDeviceAtXRNode(node);
            }
            // Read before ChangeKeyEffects so the Animator gets this frame's values rather than
            // the previous frame's.
            GetButtonState(node);
            ChangeKeyEffects();

            // When isTracked cannot be read, the method returns early and the renderers keep
            // whatever visibility they had last.
            if (!device.TryGetFeatureValue(CommonUsages.isTracked, out tracked))
            {
                return;
            }
            // Searched every frame, so meshes added under this object later are covered too; the
            // result also includes renderers on this GameObject itself.
            var allTransforms = transform.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer tr in allTransforms)
            {
                tr.enabled = tracked;
            }
        }
        void GetButtonState(XRNode node)
        {
            device.TryGetFeatureValue(CommonUsages.primary2DAxisTouch, out Primary2DAxisTouch);
            device.TryGetFeatureValue(CommonUsages.menuButton, out MenuButton);
            device.TryGetFeatureValue(CommonUsages.grip, out Grip);
            device.TryGetFeatureValue(CommonUsages.trigger, out Trigger);
            device.TryGetFeatureValue(CommonUsages.primaryButton, out PrimaryButton);
            device.TryGetFeatureValue(CommonUsages.secondaryButton, out SecondaryButton);
            device.TryGetFeatureValue(CommonUsages.primary2DAxis, out primary2DAxis);
        }

        void ChangeKeyEffects()
        {
            if (ControllerAnimator == null)
            {
                return;
            }
            ControllerAnimator.SetFloat("x", primary2DAxis.x);
            ControllerAnimator.SetFloat("y", primary2DAxis.y);
            // Buttons become 0 or 1 so every Animator parameter here is a float, while the axis,
            // grip and trigger values pass through unchanged.
            ControllerAnimator.SetFloat("Primary2DAxisTouch", Primary2DAxisTouch ? 1 : 0);
            ControllerAnimator.SetFloat("MenuButton", MenuButton ? 1 : 0);
            ControllerAnimator.SetFloat("Grip", Grip);
            ControllerAnimator.SetFloat("Trigger", Trigger);
            ControllerAnimator.SetFloat("PrimaryButton", PrimaryButton ? 1 : 0);
            ControllerAnimator.SetFloat("SecondaryButton", SecondaryButton ? 1 : 0);
        }
    }
}
