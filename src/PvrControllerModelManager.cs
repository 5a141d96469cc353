/*
 * Shows one of three controller models matching the device type reported for `controller`, or none
 * for other types. The check runs at Start and on every XR node addition, removal, tracking gain
 * or loss. Any exception during the check is logged rather than thrown.
 */
using System;
using UnityEngine.XR;
using UnityEngine;
using Unity.XR.Belmetro;

public class PvrControllerModelManager : MonoBehaviour
{
    public GameObject crystal;
    public GameObject fuji;
    public GameObject h0;
    public PvrController controller;

    void Start()
    {
        UpdateControllerModel();
    }

    void OnEnable()
    {
        // These handlers are removed in OnDisable, so tracking events stop reaching a disabled
        // component.
        InputTracking.nodeAdded += OnNodeChange;
        InputTracking.nodeRemoved += OnNodeChange;
        InputTracking.trackingAcquired += OnNodeChange;
        InputTracking.trackingLost += OnNodeChange;
    }

    void OnDisable()
    {
        InputTracking.nodeAdded -= OnNodeChange;
        InputTracking.nodeRemoved -= OnNodeChange;
        InputTracking.trackingAcquired -= OnNodeChange;
        InputTracking.trackingLost -= OnNodeChange;
    }

    /// <summary>
    /// The node state is ignored, so any tracking change re-checks the controller type.
    /// </summary>
    void OnNodeChange(XRNodeState NodeState)
    {
        UpdateControllerModel();
    }

    private void UpdateControllerModel()
    {
        try
        {
            PvrControllerType controllerType = PvrInput.GetControllerDeviceType(controller);
            Debug.Log("[" + Time.time + "] controllerType: " + controllerType);
            // Hiding all three models first means a changed or unrecognised type never leaves a
            // previous model visible.
            crystal.SetActive(false);
            fuji.SetActive(false);
            h0.SetActive(false);

            switch (controllerType)
            {
                case PvrControllerType.H1:
                    crystal.SetActive(true);
                    break;
                case PvrControllerType.H0:
                    h0.SetActive(true);
                    break;
                case PvrControllerType.F1C:
                    fuji.SetActive(true);
                    break;
                default:
                    break;
            }
        }
        catch (Exception e)
        {
            PvrLog.LogError(string.Format("UpdateControllerModel Failed code: {0}", e), "PvrUnitySDK");
        }
    }
}
