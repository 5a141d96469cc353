// Stand-in for Unity's XR devices and subsystems (UnityEngine.XR, UnityEngine's subsystem
// registry). Not Unity's code: written from the plug-in's callers. The headset's part (devices,
// their tracking and feature values) is played by the host through InputDevices.Add and its
// siblings; descriptors come from the UnitySubsystemsManifest.json files beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.XR;

namespace UnityEngine
{
    public interface ISubsystemDescriptor
    {
        string id { get; }
        ISubsystem Create();
    }

    public interface ISubsystem
    {
        bool running { get; }
        void Start();
        void Stop();
        void Destroy();
    }

    /// <summary>
    /// Start, Stop and Destroy here only set or clear the running flag; Unity's integrated
    /// subsystems forward these calls to a native provider.
    /// </summary>
    public abstract class IntegratedSubsystem : ISubsystem
    {
        public bool running { get; private set; }
        public void Start() { running = true; }
        public void Stop() { running = false; }
        public void Destroy() { running = false; }
    }

    public abstract class IntegratedSubsystemDescriptor<TSubsystem> : ISubsystemDescriptor where TSubsystem : IntegratedSubsystem, new()
    {
        public string id { get; internal set; }
        public ISubsystem Create() { return new TSubsystem(); }
    }

    public static class SubsystemManager
    {
        static List<ISubsystemDescriptor> s_Descriptors;

        /// <summary>Fills the list with the registered descriptors of that type.</summary>
        public static void GetSubsystemDescriptors<T>(List<T> descriptors) where T : ISubsystemDescriptor
        {
            // Manifests are read on the first call only, from the program's own folder without
            // subfolders, and the list is kept for all later calls, unlike Unity's manifest
            // discovery.
            if (s_Descriptors == null)
                s_Descriptors = Directory.GetFiles(AppContext.BaseDirectory, "UnitySubsystemsManifest.json").SelectMany(ReadManifest).ToList();
            descriptors.Clear();
            descriptors.AddRange(s_Descriptors.OfType<T>());
        }

        static IEnumerable<ISubsystemDescriptor> ReadManifest(string path)
        {
            using (var manifest = JsonDocument.Parse(File.ReadAllText(path)))
            {
                JsonElement root = manifest.RootElement, entries;
                if (root.TryGetProperty("displays", out entries))
                    foreach (var entry in entries.EnumerateArray())
                        yield return new XRDisplaySubsystemDescriptor { id = entry.GetProperty("id").GetString() };
                if (root.TryGetProperty("inputs", out entries))
                    foreach (var entry in entries.EnumerateArray())
                        yield return new XRInputSubsystemDescriptor { id = entry.GetProperty("id").GetString() };
            }
        }
    }
}

namespace UnityEngine.XR
{
    public class XRDisplaySubsystem : IntegratedSubsystem { }
    public class XRDisplaySubsystemDescriptor : IntegratedSubsystemDescriptor<XRDisplaySubsystem> { }

    /// <summary>
    /// TryRecenter only reports whether the subsystem runs and moves nothing; in Unity the provider
    /// recenters the tracking origin.
    /// </summary>
    public class XRInputSubsystem : IntegratedSubsystem
    {
        /// <summary>Recentering takes a running input subsystem.</summary>
        public bool TryRecenter() { return running; }
    }

    public class XRInputSubsystemDescriptor : IntegratedSubsystemDescriptor<XRInputSubsystem> { }

    public enum XRNode { LeftEye, RightEye, CenterEye, Head, LeftHand, RightHand, GameController, TrackingReference, HardwareTracker }

    [Flags]
    public enum InputDeviceCharacteristics : uint
    {
        None = 0, HeadMounted = 1, Camera = 2, HeldInHand = 4, HandTracking = 8, EyeTracking = 16,
        TrackedDevice = 32, Controller = 64, TrackingReference = 128, Left = 256, Right = 512
    }

    public struct XRNodeState
    {
        public XRNode nodeType { get; set; }
        public bool tracked { get; set; }
        public ulong uniqueID { get; set; }
    }

    public struct InputFeatureUsage<T>
    {
        public InputFeatureUsage(string usageName) { name = usageName; }
        public string name { get; set; }
    }

    public static class CommonUsages
    {
        public static InputFeatureUsage<bool> isTracked = new InputFeatureUsage<bool>("IsTracked");
        public static InputFeatureUsage<bool> primaryButton = new InputFeatureUsage<bool>("PrimaryButton");
        public static InputFeatureUsage<bool> secondaryButton = new InputFeatureUsage<bool>("SecondaryButton");
        public static InputFeatureUsage<bool> menuButton = new InputFeatureUsage<bool>("MenuButton");
        public static InputFeatureUsage<bool> primary2DAxisTouch = new InputFeatureUsage<bool>("Primary2DAxisTouch");
        public static InputFeatureUsage<float> trigger = new InputFeatureUsage<float>("Trigger");
        public static InputFeatureUsage<float> grip = new InputFeatureUsage<float>("Grip");
        public static InputFeatureUsage<Vector2> primary2DAxis = new InputFeatureUsage<Vector2>("Primary2DAxis");
        public static InputFeatureUsage<Vector3> devicePosition = new InputFeatureUsage<Vector3>("DevicePosition");
        public static InputFeatureUsage<Quaternion> deviceRotation = new InputFeatureUsage<Quaternion>("DeviceRotation");
    }

    /// <summary>A handle: every read asks the headset's current state of the device.</summary>
    public struct InputDevice
    {
        internal ulong m_DeviceId;

        internal InputDevice(ulong deviceId) { m_DeviceId = deviceId; }

        internal InputDevices.Record record
        {
            get
            {
                ulong id = m_DeviceId;
                return InputDevices.s_Devices.Find(d => d.id == id);
            }
        }

        public bool isValid { get { return record != null; } }

        public bool TryGetFeatureValue(InputFeatureUsage<bool> usage, out bool value) { return TryGet(usage.name, out value); }
        public bool TryGetFeatureValue(InputFeatureUsage<float> usage, out float value) { return TryGet(usage.name, out value); }
        public bool TryGetFeatureValue(InputFeatureUsage<Vector2> usage, out Vector2 value) { return TryGet(usage.name, out value); }
        public bool TryGetFeatureValue(InputFeatureUsage<Vector3> usage, out Vector3 value) { return TryGet(usage.name, out value); }
        public bool TryGetFeatureValue(InputFeatureUsage<Quaternion> usage, out Quaternion value) { return TryGet(usage.name, out value); }

        bool TryGet<T>(string usage, out T value)
        {
            object found = null;
            bool ok = record != null && record.features.TryGetValue(usage, out found) && found is T;
            value = ok ? (T)found : default(T);
            return ok;
        }
    }

    public static class InputDevices
    {
        internal class Record
        {
            public ulong id;
            public string name;
            public XRNode node;
            public InputDeviceCharacteristics characteristics;
            public readonly Dictionary<string, object> features = new Dictionary<string, object>();
            public bool tracked { get { return features.TryGetValue("IsTracked", out var t) && (bool)t; } }
        }

        internal static readonly List<Record> s_Devices = new List<Record>();
        static ulong s_NextId = 1;

        public static InputDevice GetDeviceAtXRNode(XRNode node)
        {
            var found = s_Devices.Find(d => d.node == node);
            return new InputDevice(found == null ? 0 : found.id);
        }

        public static void GetDevicesWithCharacteristics(InputDeviceCharacteristics desiredCharacteristics, List<InputDevice> inputDevices)
        {
            inputDevices.Clear();
            foreach (var device in s_Devices.Where(d => (d.characteristics & desiredCharacteristics) == desiredCharacteristics))
                inputDevices.Add(new InputDevice(device.id));
        }

        /// <summary>Host: the headset reports a device at a node.</summary>
        public static InputDevice Add(string name, XRNode node, InputDeviceCharacteristics characteristics)
        {
            var record = new Record { id = s_NextId++, name = name, node = node, characteristics = characteristics };
            s_Devices.Add(record);
            InputTracking.Raise(record, added: true);
            return new InputDevice(record.id);
        }

        /// <summary>Host: the headset no longer reports the device.</summary>
        public static void Remove(InputDevice device)
        {
            var record = device.record;
            if (record != null && s_Devices.Remove(record))
                InputTracking.Raise(record, removed: true);
        }

        /// <summary>Host: the device gains or loses tracking; its IsTracked feature follows.</summary>
        public static void SetTracked(InputDevice device, bool tracked)
        {
            var record = device.record;
            if (record == null || (record.features.ContainsKey("IsTracked") && record.tracked == tracked))
                return;
            record.features["IsTracked"] = tracked;
            InputTracking.Raise(record);
        }

        /// <summary>Host: the headset reports a feature value of the device.</summary>
        public static void SetFeatureValue<T>(InputDevice device, InputFeatureUsage<T> usage, T value)
        {
            device.record.features[usage.name] = value;
        }
    }

    public static class InputTracking
    {
        public static event Action<XRNodeState> nodeAdded, nodeRemoved, trackingAcquired, trackingLost;

        /// <summary>A node added or removed, else its tracking acquired or lost.</summary>
        internal static void Raise(InputDevices.Record device, bool added = false, bool removed = false)
        {
            var handlers = added ? nodeAdded : removed ? nodeRemoved : device.tracked ? trackingAcquired : trackingLost;
            handlers?.Invoke(new XRNodeState { nodeType = device.node, tracked = device.tracked, uniqueID = device.id });
        }
    }
}
