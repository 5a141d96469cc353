/*
 * Registers Input System layouts so XR devices whose interface is XRInput get BelmetroHMD when the
 * product name starts with the HMD name, or BelmetroController when it starts with either hand
 * name; the static constructor runs it on first use of the class.
 */
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Layouts;
using Unity.XR.Belmetro.Input;

namespace Unity.XR.Belmetro
{
    static class InputLayoutLoader
    {
        static InputLayoutLoader()
        {
            RegisterInputLayouts();
        }

        public static void RegisterInputLayouts()
        {
            var HMDMatcher = new InputDeviceMatcher().WithInterface("^(XRInput)").WithProduct("^(Belmetro HMD)");
            InputSystem.RegisterLayout<BelmetroHMD>(matches: HMDMatcher);

            var controllerMatcher = new InputDeviceMatcher().WithInterface("^(XRInput)").WithProduct("^(Belmetro Left Hand)|^(Belmetro Right Hand)");
            InputSystem.RegisterLayout<BelmetroController>(matches: controllerMatcher);
        }
    }
}
