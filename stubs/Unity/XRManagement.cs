// Stand-in for Unity's XR Management (UnityEngine.XR.Management): the general settings, the
// manager that initializes, starts, stops and deinitializes its loaders, and the loader helper
// that keeps subsystems made from registered descriptors. Not Unity's code: written from the
// plug-in's callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.XR.Management
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class XRConfigurationDataAttribute : Attribute
    {
        public XRConfigurationDataAttribute(string displayName, string buildSettingsKey)
        {
            this.displayName = displayName;
            this.buildSettingsKey = buildSettingsKey;
        }

        public string displayName { get; }
        public string buildSettingsKey { get; }
    }

    public abstract class XRLoader : ScriptableObject
    {
        public virtual bool Initialize() { return true; }
        public virtual bool Start() { return true; }
        public virtual bool Stop() { return true; }
        public virtual bool Deinitialize() { return true; }
        public abstract T GetLoadedSubsystem<T>() where T : class, ISubsystem;
    }

    public abstract class XRLoaderHelper : XRLoader
    {
        protected Dictionary<Type, ISubsystem> m_SubsystemInstanceMap = new Dictionary<Type, ISubsystem>();

        public override T GetLoadedSubsystem<T>()
        {
            ISubsystem subsystem;
            m_SubsystemInstanceMap.TryGetValue(typeof(T), out subsystem);
            return subsystem as T;
        }

        protected void StartSubsystem<T>() where T : class, ISubsystem { GetLoadedSubsystem<T>()?.Start(); }
        protected void StopSubsystem<T>() where T : class, ISubsystem { GetLoadedSubsystem<T>()?.Stop(); }

        protected void DestroySubsystem<T>() where T : class, ISubsystem
        {
            GetLoadedSubsystem<T>()?.Destroy();
            m_SubsystemInstanceMap.Remove(typeof(T));
        }

        /// <summary>Creates the subsystem from the registered descriptor of that id, if there is one.</summary>
        protected void CreateSubsystem<TDescriptor, TSubsystem>(List<TDescriptor> descriptors, string id)
            where TDescriptor : ISubsystemDescriptor
            where TSubsystem : ISubsystem
        {
            if (descriptors == null)
                throw new ArgumentNullException(nameof(descriptors));
            SubsystemManager.GetSubsystemDescriptors(descriptors);
            var descriptor = descriptors.FirstOrDefault(d => d.id == id);
            if (descriptor != null && !m_SubsystemInstanceMap.ContainsKey(typeof(TSubsystem)))
                m_SubsystemInstanceMap[typeof(TSubsystem)] = descriptor.Create();
        }
    }

    public sealed class XRManagerSettings : ScriptableObject
    {
        readonly List<XRLoader> m_Loaders = new List<XRLoader>();

        public XRLoader activeLoader { get; private set; }

        public bool TryAddLoader(XRLoader loader)
        {
            if (loader == null || m_Loaders.Contains(loader))
                return false;
            m_Loaders.Add(loader);
            return true;
        }

        /// <summary>The first loader that initializes becomes the active one.</summary>
        public void InitializeLoaderSync()
        {
            if (activeLoader != null)
                return;
            activeLoader = m_Loaders.FirstOrDefault(loader => loader.Initialize());
        }

        public void StartSubsystems() { activeLoader?.Start(); }
        public void StopSubsystems() { activeLoader?.Stop(); }

        public void DeinitializeLoader()
        {
            if (activeLoader == null)
                return;
            StopSubsystems();
            activeLoader.Deinitialize();
            activeLoader = null;
        }
    }

    public class XRGeneralSettings : ScriptableObject
    {
        static XRGeneralSettings s_Instance;

        public static XRGeneralSettings Instance
        {
            get
            {
                // Settings with an empty manager are created on first use; in Unity, Instance is
                // null when no settings asset was configured.
                if (s_Instance == null)
                {
                    s_Instance = CreateInstance<XRGeneralSettings>();
                    s_Instance.Manager = CreateInstance<XRManagerSettings>();
                }
                return s_Instance;
            }
        }

        public XRManagerSettings Manager { get; set; }
    }
}
