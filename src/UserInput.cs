/*
 * Logs button presses and releases, plus stick, grip and trigger values, from both hands' XR
 * interaction action maps to the Unity console. Awake creates the InputActions object. OnEnable
 * and OnDisable switch all its actions on and off along with the component. Start subscribes one
 * handler per action phase, and each handler only writes a Debug.Log line, reading a Vector2 or
 * float where the action carries a value.
 */
using UnityEngine;

public class UserInput : MonoBehaviour
{
    /// <summary>
    /// Created in Awake because OnEnable uses it, and Unity calls Awake before the first OnEnable.
    /// </summary>
    private InputActions inputActions;

    void Awake() 
    {
        inputActions = new InputActions();
    }

    void OnEnable()
    {
        // Actions raise no callbacks while disabled, so disabling this component also silences
        // every handler below.
        inputActions.Enable();
    }

    void OnDisable()
    {
        inputActions.Disable();
    }

    // Start is called before the first frame update
    void Start()
    {

        // Button actions are hooked on started and canceled, which fire on press and release. The
        // stick, grip and trigger value actions are hooked on performed, which fires as the value
        // changes.
        inputActions.XRILeftHandInteraction.PrimaryButton.started += ctx => OnPrimaryButtonLeftStarted(ctx);
        inputActions.XRILeftHandInteraction.PrimaryButton.canceled += ctx => OnPrimaryButtonLeftCanceled(ctx);
        inputActions.XRILeftHandInteraction.SecondaryButton.started += ctx => OnSecondaryButtonLeftStarted(ctx);
        inputActions.XRILeftHandInteraction.SecondaryButton.canceled += ctx => OnSecondaryButtonLeftCanceled(ctx);
        inputActions.XRILeftHandInteraction.Menu.started += ctx => OnMenuLeftStarted(ctx);
        inputActions.XRILeftHandInteraction.Menu.canceled += ctx => OnMenuLeftCanceled(ctx);
        inputActions.XRILeftHandInteraction.JoystickButton.started += ctx => OnJoystickButtonLeftStarted(ctx);
        inputActions.XRILeftHandInteraction.JoystickButton.canceled += ctx => OnJoystickButtonLeftCanceled(ctx);
        // A value action that returns to its resting value raises canceled rather than performed.
        // Canceled is not subscribed here, so the last logged stick, grip or trigger value is the
        // final one before release.
        inputActions.XRILeftHandInteraction.Joystick.performed += ctx => ThumbstickLeft(ctx);
        inputActions.XRILeftHandInteraction.Grip.performed += ctx => OnGripLeft(ctx);
        inputActions.XRILeftHandInteraction.ActivateValue.performed += ctx => OnTriggerLeft(ctx);

        // The right-hand map mirrors the left one action for action, logging the same events under
        // the A and B button names.
        inputActions.XRIRightHandInteraction.PrimaryButton.started += ctx => OnPrimaryButtonRightStarted(ctx);
        inputActions.XRIRightHandInteraction.PrimaryButton.canceled += ctx => OnPrimaryButtonRightCanceled(ctx);
        inputActions.XRIRightHandInteraction.SecondaryButton.started += ctx => OnSecondaryButtonRightStarted(ctx);
        inputActions.XRIRightHandInteraction.SecondaryButton.canceled += ctx => OnSecondaryButtonRightCanceled(ctx);
        inputActions.XRIRightHandInteraction.Menu.started += ctx => OnMenuRightStarted(ctx);
        inputActions.XRIRightHandInteraction.Menu.canceled += ctx => OnMenuRightCanceled(ctx);
        inputActions.XRIRightHandInteraction.JoystickButton.started += ctx => OnJoystickButtonRightStarted(ctx);
        inputActions.XRIRightHandInteraction.JoystickButton.canceled += ctx => OnJoystickButtonRightCanceled(ctx);
        inputActions.XRIRightHandInteraction.Joystick.performed += ctx => ThumbstickRight(ctx);
        inputActions.XRIRightHandInteraction.Grip.performed += ctx => OnGripRight(ctx);
        inputActions.XRIRightHandInteraction.ActivateValue.performed += ctx => OnTriggerRight(ctx);

    }

    /// <summary>
    /// Started comes once per press, so this logs one line per press no matter how long the button
    /// is held.
    /// </summary>
    private void OnPrimaryButtonLeftStarted(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        Debug.Log("X button down");
    }
    private void OnPrimaryButtonLeftCanceled(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        Debug.Log("X button up");
    }
    private void OnSecondaryButtonLeftStarted(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        Debug.Log("Y button down");
    }
    private void OnSecondaryButtonLeftCanceled(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        Debug.Log("Y button up");
    }
    private void OnMenuLeftStarted(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        Debug.Log("Menu left button down");
    }

    private void OnMenuLeftCanceled(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        Debug.Log("Menu left button up");
    }

    private void OnJoystickButtonLeftStarted(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        Debug.Log("Joystick left button down");
    }
    private void OnJoystickButtonLeftCanceled(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        Debug.Log("Joystick left button up");
    }

    private void ThumbstickLeft(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        // ReadValue must be given the action's own value type, Vector2 for the stick; asking for
        // another type throws InvalidOperationException.
        var joystick = callbackContext.ReadValue<Vector2>();
        Debug.Log("Joystick left value:" + joystick);
    }
    private void OnGripLeft(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        // Grip arrives as a float. While it is held partway, each change in pressure raises
        // performed again and adds another log line.
        var grip = callbackContext.ReadValue<float>();
        Debug.Log("Grip left value:" + grip);
    }

    private void OnTriggerLeft(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        // Same float reading as grip, taken from the ActivateValue action.
        var trigger = callbackContext.ReadValue<float>();
        Debug.Log("Trigger left value:" + trigger);
    }
    private void OnPrimaryButtonRightStarted(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        Debug.Log("A button down");
    }
    private void OnPrimaryButtonRightCanceled(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        Debug.Log("A button up");
    }
    private void OnSecondaryButtonRightStarted(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        Debug.Log("B button down");
    }

    private void OnSecondaryButtonRightCanceled(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        Debug.Log("B button up");
    }

    private void OnMenuRightStarted(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        Debug.Log("Menu right button down");
    }
    private void OnMenuRightCanceled(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        Debug.Log("Menu right button up");
    }
    private void OnJoystickButtonRightStarted(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        Debug.Log("Joystick right button down");
    }
    private void OnJoystickButtonRightCanceled(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        Debug.Log("Joystick right button up");
    }

    private void ThumbstickRight(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        // Identical to the left-stick handler but fed by the right-hand map's Joystick action.
        var joystick = callbackContext.ReadValue<Vector2>();
        Debug.Log("Joystick right value:" + joystick);
    }

    private void OnGripRight(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        var grip = callbackContext.ReadValue<float>();
        Debug.Log("Grip right value:" + grip);
    }
    private void OnTriggerRight(UnityEngine.InputSystem.InputAction.CallbackContext callbackContext)
    {
        // Reads the right-hand ActivateValue action, mirroring OnTriggerLeft.
        var trigger = callbackContext.ReadValue<float>();
        Debug.Log("Trigger rtght value:" + trigger);
    }
}
