using System;
using System.Collections.Generic;
using BelmetroXRPlugin;
using Unity.XR.Belmetro;
using UnityEngine;
using UnityEngine.XR;
using UnityEngine.XR.Management;

namespace Belmetro.Tests
{
    /// <summary>
    /// A fresh headset and XR Management initialized with PvrLoader, as the host starts them; the
    /// objects and XR devices it creates are removed and the loader deinitialized at the end.
    /// </summary>
    sealed class XrSession : IDisposable
    {
        public readonly XRManagerSettings Manager = ScriptableObject.CreateInstance<XRManagerSettings>();
        public readonly PvrLoader Loader = ScriptableObject.CreateInstance<PvrLoader>();
        readonly List<GameObject> objects = new List<GameObject>();
        readonly List<InputDevice> devices = new List<InputDevice>();

        public XrSession()
        {
            Headset.Reset();
            XRGeneralSettings.Instance.Manager = Manager;
            Manager.TryAddLoader(Loader);
            Manager.InitializeLoaderSync();
        }

        /// <summary>An inactive object, so a test sets its fields before Awake.</summary>
        public GameObject Create(string name)
        {
            var gameObject = new GameObject(name);
            gameObject.SetActive(false);
            objects.Add(gameObject);
            return gameObject;
        }

        /// <summary>An XR device that the headset reports, tracked.</summary>
        public InputDevice Report(string name, XRNode node, InputDeviceCharacteristics characteristics)
        {
            var device = InputDevices.Add(name, node, characteristics);
            InputDevices.SetTracked(device, true);
            devices.Add(device);
            return device;
        }

        public void Dispose()
        {
            objects.ForEach(UnityEngine.Object.Destroy);
            devices.ForEach(InputDevices.Remove);
            Manager.DeinitializeLoader();
        }
    }
}
