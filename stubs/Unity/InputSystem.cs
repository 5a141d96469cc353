// Stand-in for Unity's Input System (UnityEngine.InputSystem and its Controls, Layouts, LowLevel
// and XR namespaces): layouts matched to device descriptions, devices built from their
// [InputControl] properties, and actions bound by path that fire as controls change. Not Unity's
// code: written from the plug-in's callers. The host adds devices, sets their usages and changes
// control values (InputState.Change).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.InputSystem.Layouts;

namespace UnityEngine.InputSystem.Layouts
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InputControlLayoutAttribute : Attribute
    {
        public string displayName { get; set; }
        public string[] commonUsages { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class InputControlAttribute : Attribute
    {
        public string name { get; set; }
        public string[] aliases { get; set; }
    }

    public struct InputDeviceDescription
    {
        public string interfaceName { get; set; }
        public string product { get; set; }
    }

    /// <summary>Regular expressions that a device description's fields must match.</summary>
    public struct InputDeviceMatcher
    {
        string m_Interface, m_Product;

        public InputDeviceMatcher WithInterface(string pattern, bool supportRegex = true) { var m = this; m.m_Interface = pattern; return m; }
        public InputDeviceMatcher WithProduct(string pattern, bool supportRegex = true) { var m = this; m.m_Product = pattern; return m; }

        internal bool Matches(InputDeviceDescription description)
        {
            return Matches(m_Interface, description.interfaceName) && Matches(m_Product, description.product);
        }

        static bool Matches(string pattern, string value)
        {
            return pattern == null || (value != null && Regex.IsMatch(value, pattern, RegexOptions.IgnoreCase));
        }
    }
}

namespace UnityEngine.InputSystem
{
    public abstract class InputControl
    {
        internal readonly List<InputControl> m_Children = new List<InputControl>();

        public string name { get; internal set; }
        public IReadOnlyList<string> aliases { get; internal set; } = new string[0];
        public InputDevice device { get; internal set; }
        public abstract Type valueType { get; }

        internal abstract object ReadValueAsObject();
        internal abstract float EvaluateMagnitude();

        internal bool Answers(string nameOrAlias)
        {
            return string.Equals(name, nameOrAlias, StringComparison.OrdinalIgnoreCase)
                || aliases.Any(alias => string.Equals(alias, nameOrAlias, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The child of that name or alias; throws when there is none.</summary>
        public TControl GetChildControl<TControl>(string path) where TControl : InputControl
        {
            var child = m_Children.FirstOrDefault(c => c.Answers(path));
            if (child == null)
                throw new ArgumentException($"Cannot find input control '{path}' on '{name}'", nameof(path));
            if (!(child is TControl control))
                throw new InvalidOperationException($"Control '{path}' on '{name}' is a {child.GetType().Name}, not a {typeof(TControl).Name}");
            return control;
        }

        protected virtual void FinishSetup() { }

        internal void RunFinishSetup() { FinishSetup(); }
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        internal TValue m_Value;

        public override Type valueType { get { return typeof(TValue); } }
        internal override object ReadValueAsObject() { return m_Value; }

        internal override float EvaluateMagnitude()
        {
            switch (m_Value)
            {
                case float f: return Math.Abs(f);
                case int i: return Math.Abs(i);
                case Vector2 v: return (float)Math.Sqrt(v.x * v.x + v.y * v.y);
                case Vector3 v: return (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
                default: return 0f;
            }
        }
    }

    public class InputDevice : InputControl
    {
        internal readonly List<string> m_Usages = new List<string>();

        public override Type valueType { get { return typeof(byte[]); } }
        internal override object ReadValueAsObject() { return null; }
        internal override float EvaluateMagnitude() { return 0f; }
    }

    public static class InputSystem
    {
        static readonly List<KeyValuePair<string, Type>> s_Layouts = new List<KeyValuePair<string, Type>>();
        static readonly Dictionary<string, InputDeviceMatcher> s_Matchers = new Dictionary<string, InputDeviceMatcher>();
        internal static readonly List<InputAction> s_EnabledActions = new List<InputAction>();

        /// <summary>Registers the type as a layout, named after it unless a name is given; again replaces.</summary>
        public static void RegisterLayout<T>(string name = null, InputDeviceMatcher? matches = null) where T : InputControl
        {
            name = name ?? typeof(T).Name;
            s_Layouts.RemoveAll(layout => layout.Key == name);
            s_Layouts.Add(new KeyValuePair<string, Type>(name, typeof(T)));
            if (matches.HasValue)
                s_Matchers[name] = matches.Value;
            else
                s_Matchers.Remove(name);
        }

        /// <summary>Builds a device of the layout whose matcher takes the description, and runs its FinishSetup.</summary>
        public static InputDevice AddDevice(InputDeviceDescription description)
        {
            var layout = s_Layouts.FirstOrDefault(l => s_Matchers.TryGetValue(l.Key, out var matcher) && matcher.Matches(description));
            if (layout.Key == null)
                throw new ArgumentException($"Cannot find layout matching device description '{description.interfaceName}' '{description.product}'", nameof(description));

            var device = (InputDevice)Activator.CreateInstance(layout.Value, true);
            device.name = layout.Key;
            device.device = device;
            foreach (var property in layout.Value.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var attribute = property.GetCustomAttribute<InputControlAttribute>();
                if (attribute == null)
                    continue;
                var control = (InputControl)Activator.CreateInstance(property.PropertyType, true);
                control.name = attribute.name ?? property.Name;
                control.aliases = attribute.aliases ?? new string[0];
                control.device = device;
                device.m_Children.Add(control);
            }
            device.RunFinishSetup();
            return device;
        }

        public static void SetDeviceUsage(InputDevice device, string usage)
        {
            device.m_Usages.Clear();
            device.m_Usages.Add(usage);
        }

        internal static void ControlChanged(InputControl control)
        {
            foreach (var action in s_EnabledActions.ToArray())
                if (action.Binds(control))
                    action.Process(control);
        }
    }

    public enum InputActionType { Value, Button }

    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public sealed class InputAction
    {
        const float k_PressPoint = 0.5f;
        static readonly Regex s_Path = new Regex(@"^<([^>]+)>(?:\{([^}]+)\})?/(.+)$");

        readonly string m_Binding;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name;
            this.type = type;
            m_Binding = binding;
        }

        public string name { get; }
        public InputActionType type { get; }
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;
        public bool enabled { get { return phase != InputActionPhase.Disabled; } }

        public event Action<CallbackContext> started, performed, canceled;

        public void Enable()
        {
            if (enabled)
                return;
            phase = InputActionPhase.Waiting;
            InputSystem.s_EnabledActions.Add(this);
        }

        /// <summary>An action in progress is canceled as it is disabled.</summary>
        public void Disable()
        {
            if (!enabled)
                return;
            if (phase != InputActionPhase.Waiting)
                canceled?.Invoke(new CallbackContext(this, null));
            phase = InputActionPhase.Disabled;
            InputSystem.s_EnabledActions.Remove(this);
        }

        /// <summary>Whether the binding path, &lt;Layout&gt;{Usage}/control, reaches the control.</summary>
        internal bool Binds(InputControl control)
        {
            var match = m_Binding == null ? null : s_Path.Match(m_Binding);
            if (match == null || !match.Success || control.device == null || control == control.device)
                return false;
            var device = control.device;
            bool layout = false;
            for (var type = device.GetType(); type != null; type = type.BaseType)
                layout |= string.Equals(type.Name, match.Groups[1].Value, StringComparison.OrdinalIgnoreCase);
            bool usage = !match.Groups[2].Success || device.m_Usages.Any(u => string.Equals(u, match.Groups[2].Value, StringComparison.OrdinalIgnoreCase));
            return layout && usage && control.Answers(match.Groups[3].Value);
        }

        /// <summary>
        /// A button starts and performs on press and cancels on release; a value starts on its first
        /// actuation, performs on each change and cancels on its return to default.
        /// </summary>
        internal void Process(InputControl control)
        {
            float magnitude = control.EvaluateMagnitude();
            bool actuated = type == InputActionType.Button ? magnitude >= k_PressPoint : magnitude > 0f;
            if (actuated && phase == InputActionPhase.Waiting)
            {
                phase = InputActionPhase.Started;
                started?.Invoke(new CallbackContext(this, control));
                phase = InputActionPhase.Performed;
                performed?.Invoke(new CallbackContext(this, control));
            }
            else if (actuated && type == InputActionType.Value)
            {
                performed?.Invoke(new CallbackContext(this, control));
            }
            else if (!actuated && phase != InputActionPhase.Waiting)
            {
                phase = InputActionPhase.Waiting;
                canceled?.Invoke(new CallbackContext(this, control));
            }
        }

        public struct CallbackContext
        {
            internal CallbackContext(InputAction action, InputControl control)
            {
                this.action = action;
                this.control = control;
            }

            public InputAction action { get; }
            public InputControl control { get; }

            /// <summary>The control's value; throws when TValue isn't its value type.</summary>
            public TValue ReadValue<TValue>() where TValue : struct
            {
                if (control == null)
                    return default(TValue);
                if (control.valueType != typeof(TValue))
                    throw new InvalidOperationException($"Cannot read value of type '{typeof(TValue).Name}' from control '{control.name}' bound to action '{action.name}' (control is a '{control.GetType().Name}' with value type '{control.valueType.Name}')");
                return (TValue)control.ReadValueAsObject();
            }
        }
    }

    public sealed class InputActionMap
    {
        readonly List<InputAction> m_Actions = new List<InputAction>();

        public InputActionMap(string name = null) { this.name = name; }

        public string name { get; }

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            var action = new InputAction(name, type, binding);
            m_Actions.Add(action);
            return action;
        }

        public InputAction FindAction(string nameOrId, bool throwIfNotFound = false)
        {
            var action = m_Actions.FirstOrDefault(a => string.Equals(a.name, nameOrId, StringComparison.OrdinalIgnoreCase));
            if (action == null && throwIfNotFound)
                throw new ArgumentException($"No action '{nameOrId}' in map '{name}'", nameof(nameOrId));
            return action;
        }

        public void Enable() { m_Actions.ForEach(a => a.Enable()); }
        public void Disable() { m_Actions.ForEach(a => a.Disable()); }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class AxisControl : InputControl<float> { }

    public class ButtonControl : AxisControl { }

    public class IntegerControl : InputControl<int> { }
    public class Vector2Control : InputControl<Vector2> { }
    public class Vector3Control : InputControl<Vector3> { }
    public class QuaternionControl : InputControl<Quaternion> { }
}

namespace UnityEngine.InputSystem.XR
{
    public class XRHMD : InputDevice { }
    public class XRController : InputDevice { }
    public class XRControllerWithRumble : XRController { }
}

namespace UnityEngine.InputSystem.LowLevel
{
    public static class InputState
    {
        /// <summary>Host: the device reports a new value for the control.</summary>
        public static void Change<TValue>(InputControl<TValue> control, TValue value) where TValue : struct
        {
            control.m_Value = value;
            InputSystem.ControlChanged(control);
        }
    }
}
