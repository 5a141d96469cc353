using System;
using System.Collections.Generic;
using BelmetroXRPlugin;
using Unity.XR.Belmetro;
using UnityEngine;
using UnityEngine.XR.Management;

namespace Belmetro.Tests
{
    /// <summary>
    /// A fresh headset and XR Management initialized with PvrLoader, as the host starts them; the
    /// objects it creates are destroyed and the loader deinitialized at the end.
    /// </summary>
    sealed class XrSession : IDisposable
    {
        public readonly XRManagerSettings Manager = ScriptableObject.CreateInstance<XRManagerSettings>();
        public readonly PvrLoader Loader = ScriptableObject.CreateInstance<PvrLoader>();
        readonly List<GameObject> objects = new List<GameObject>();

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

        public void Dispose()
        {
            objects.ForEach(UnityEngine.Object.Destroy);
            Manager.DeinitializeLoader();
        }
    }
}
