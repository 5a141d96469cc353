using UnityEngine.InputSystem;

/// <summary>
/// Wrapper of the project's input actions: a map for each hand, whose actions are bound to that
/// hand's BelmetroController controls.
/// </summary>
public class InputActions
{
    private readonly InputActionMap m_XRILeftHandInteraction = CreateHandMap("XRI LeftHand Interaction", "LeftHand");
    private readonly InputActionMap m_XRIRightHandInteraction = CreateHandMap("XRI RightHand Interaction", "RightHand");

    public HandInteractionActions XRILeftHandInteraction => new HandInteractionActions(m_XRILeftHandInteraction);
    public HandInteractionActions XRIRightHandInteraction => new HandInteractionActions(m_XRIRightHandInteraction);

    private static InputActionMap CreateHandMap(string mapName, string hand)
    {
        var map = new InputActionMap(mapName);
        string controller = "<BelmetroController>{" + hand + "}/";
        map.AddAction("PrimaryButton", InputActionType.Button, controller + "primaryButton");
        map.AddAction("SecondaryButton", InputActionType.Button, controller + "secondaryButton");
        map.AddAction("Menu", InputActionType.Button, controller + "menu");
        map.AddAction("JoystickButton", InputActionType.Button, controller + "thumbstickclick");
        map.AddAction("Joystick", InputActionType.Value, controller + "thumbstick");
        map.AddAction("Grip", InputActionType.Value, controller + "grip");
        map.AddAction("ActivateValue", InputActionType.Value, controller + "trigger");
        return map;
    }

    public void Enable()
    {
        m_XRILeftHandInteraction.Enable();
        m_XRIRightHandInteraction.Enable();
    }

    public void Disable()
    {
        m_XRILeftHandInteraction.Disable();
        m_XRIRightHandInteraction.Disable();
    }

    public struct HandInteractionActions
    {
        private readonly InputActionMap m_Map;

        public HandInteractionActions(InputActionMap map) { m_Map = map; }

        public InputAction PrimaryButton => m_Map.FindAction("PrimaryButton");
        public InputAction SecondaryButton => m_Map.FindAction("SecondaryButton");
        public InputAction Menu => m_Map.FindAction("Menu");
        public InputAction JoystickButton => m_Map.FindAction("JoystickButton");
        public InputAction Joystick => m_Map.FindAction("Joystick");
        public InputAction Grip => m_Map.FindAction("Grip");
        public InputAction ActivateValue => m_Map.FindAction("ActivateValue");
    }
}
