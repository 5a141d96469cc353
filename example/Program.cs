// The host's part, played for the plug-in: Unity starts XR Management with PvrLoader, the headset
// reports its devices, the scene at build index 1 loads with an XR rig, a few frames run with some
// input, focus is lost and regained, and the app quits. What it prints is the plug-in's own log.
using BelmetroXRPlugin;
using Unity.XR.Belmetro;
using Unity.XR.Belmetro.Input;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Layouts;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.SceneManagement;
using UnityEngine.XR;
using UnityEngine.XR.Management;

const float frameTime = 1f / 72f;

// XR Management initializes the loader with the plug-in's settings and starts its subsystems.
QualitySettings.activeColorSpace = ColorSpace.Linear;
ScriptableObject.CreateInstance<PvrSettings>().stereoRenderingMode = PvrSettings.StereoRenderingMode.Multiview;
XRManagerSettings manager = XRGeneralSettings.Instance.Manager;
manager.TryAddLoader(ScriptableObject.CreateInstance<PvrLoader>());
manager.InitializeLoaderSync();
manager.StartSubsystems();

// The headset reports its controllers' types and its XR devices: the head and both hands, tracked.
Headset.SetControllerTypes(PvrControllerType.H0, PvrControllerType.F1C);
var head = InputDevices.Add("Belmetro HMD", XRNode.Head, InputDeviceCharacteristics.HeadMounted | InputDeviceCharacteristics.EyeTracking | InputDeviceCharacteristics.TrackedDevice);
var leftHand = InputDevices.Add("Belmetro Left Hand", XRNode.LeftHand, InputDeviceCharacteristics.Controller | InputDeviceCharacteristics.Left | InputDeviceCharacteristics.TrackedDevice);
var rightHand = InputDevices.Add("Belmetro Right Hand", XRNode.RightHand, InputDeviceCharacteristics.Controller | InputDeviceCharacteristics.Right | InputDeviceCharacteristics.TrackedDevice);
foreach (var device in new[] { head, leftHand, rightHand })
    InputDevices.SetTracked(device, true);

// The scene at build index 1: an XR rig with PvrManager, UserInput and both controllers.
var rig = new GameObject("XR Rig");
rig.SetActive(false);
var pvrManager = rig.AddComponent<PvrManager>();
pvrManager.foveationLevel = FoveationLevel.Med;
pvrManager.eyeTracking = true;
rig.AddComponent<UserInput>();
foreach (PvrController hand in new[] { PvrController.LeftController, PvrController.RightController })
{
    var controller = new GameObject(hand.ToString());
    controller.transform.SetParent(rig.transform);
    var models = controller.AddComponent<PvrControllerModelManager>();
    models.controller = hand;
    models.crystal = Placeholder("crystal", controller);
    models.h0 = Placeholder("h0", controller);
    models.fuji = Placeholder("fuji", controller);
    controller.AddComponent<Animator>();
    controller.AddComponent<PvrControllerEffects>().hand = hand;
}
rig.SetActive(true);
SceneManager.LoadScene(1);
Permission.AnswerRequests(granted: true);

// The headset reports its HMD and both controllers over the XRInput interface.
InputSystem.AddDevice(Reported("Belmetro HMD"));
var left = (BelmetroController)InputSystem.AddDevice(Reported("Belmetro Left Hand"));
var right = (BelmetroController)InputSystem.AddDevice(Reported("Belmetro Right Hand"));
InputSystem.SetDeviceUsage(left, "LeftHand");
InputSystem.SetDeviceUsage(right, "RightHand");
Host.Frame(frameTime);

// The user presses X and A, moves the right stick, squeezes the left grip, pulls the right trigger.
InputState.Change(left.primaryButton, 1f);
InputState.Change(right.primaryButton, 1f);
InputState.Change(right.thumbstick, new Vector2(0.5f, -0.25f));
Host.Frame(frameTime);
InputState.Change(left.primaryButton, 0f);
InputState.Change(right.primaryButton, 0f);
InputState.Change(right.thumbstick, new Vector2(0f, 0f));
InputState.Change(left.grip, 0.6f);
InputState.Change(right.trigger, 0.9f);
InputDevices.SetFeatureValue(leftHand, CommonUsages.grip, 0.6f);
InputDevices.SetFeatureValue(rightHand, CommonUsages.trigger, 0.9f);
Host.Frame(frameTime);

// The right controller loses tracking, so its model's mesh hides, and regains it.
InputDevices.SetTracked(rightHand, false);
Host.Frame(frameTime);
InputDevices.SetTracked(rightHand, true);
Host.Frame(frameTime);

Host.SendMessage("OnApplicationFocus", false);
Host.SendMessage("OnApplicationFocus", true);
Host.Frame(frameTime);
Host.SendMessage("OnApplicationQuit");

static InputDeviceDescription Reported(string product)
{
    return new InputDeviceDescription { interfaceName = "XRInput", product = product };
}

// A blank placeholder model: a mesh and nothing else.
static GameObject Placeholder(string name, GameObject controller)
{
    var model = new GameObject(name);
    model.transform.SetParent(controller.transform);
    model.AddComponent<MeshRenderer>();
    return model;
}
