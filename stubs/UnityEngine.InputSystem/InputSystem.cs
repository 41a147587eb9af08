// Stand-in for Unity's Input System package (UnityEngine.InputSystem): PlayerInput, action assets, actions,
// callback contexts, interactions, and the keyboard and mouse. Written for this project from the game's calls;
// not the package's code. Nothing reads real devices: the host presses keys and raises action phases.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Interactions;

namespace UnityEngine.InputSystem
{
    /// <summary>The component that holds a player's actions.</summary>
    public class PlayerInput : MonoBehaviour
    {
        public InputActionAsset actions { get; set; }
    }

    /// <summary>A named set of actions, with the binding overrides the player chose.</summary>
    public class InputActionAsset : ScriptableObject
    {
        readonly List<InputAction> actionList = new List<InputAction>();

        /// <summary>The action of that name (case ignored); an unknown name throws, as in Unity.</summary>
        public InputAction this[string actionNameOrId]
        {
            get
            {
                InputAction found = Find(actionNameOrId);
                if (found == null) throw new KeyNotFoundException($"Cannot find action '{actionNameOrId}'");
                return found;
            }
        }

        /// <summary>Host: adds an action of that name; a name already there throws.</summary>
        public InputAction AddAction(string actionName)
        {
            if (string.IsNullOrEmpty(actionName)) throw new ArgumentException("An action needs a name", nameof(actionName));
            if (Find(actionName) != null) throw new InvalidOperationException($"'{name}' already has an action named '{actionName}'");
            var action = new InputAction(actionName);
            actionList.Add(action);
            return action;
        }

        InputAction Find(string actionName) =>
            actionList.Find(a => string.Equals(a.name, actionName, StringComparison.OrdinalIgnoreCase));

        /// <summary>JSON of the overridden bindings: {"bindings":[{"action":NAME,"path":PATH},...]}.</summary>
        public string SaveBindingOverridesAsJson()
        {
            var list = new List<BindingOverride>();
            foreach (InputAction a in actionList)
                if (a.overridePath != null) list.Add(new BindingOverride { action = a.name, path = a.overridePath });
            return JsonSerializer.Serialize(new BindingOverrideList { bindings = list }, jsonOptions);
        }

        /// <summary>Drops the current overrides, then applies each one in the JSON to the action of its name (unknown ones are skipped).</summary>
        public void LoadBindingOverridesFromJson(string json)
        {
            BindingOverrideList parsed = JsonSerializer.Deserialize<BindingOverrideList>(json, jsonOptions);
            foreach (InputAction a in actionList) a.overridePath = null;
            if (parsed?.bindings == null) return;
            foreach (BindingOverride b in parsed.bindings)
            {
                if (b?.action == null) continue;
                InputAction a = Find(b.action);
                if (a != null) a.overridePath = b.path;
            }
        }

        static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        class BindingOverrideList { public List<BindingOverride> bindings; }
        class BindingOverride { public string action; public string path; }
    }

    /// <summary>One action: its phases raise events, and ReadValue gives the value the host set.</summary>
    public class InputAction
    {
        object currentValue;
        internal string overridePath;

        internal InputAction(string name) { this.name = name; }

        internal string name { get; }

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        /// <summary>Host: the interaction that the contexts of this action carry (null: none).</summary>
        public IInputInteraction interaction { get; set; }

        /// <summary>The value the host set, or default(T) if none was set or it is of another type.</summary>
        public TValue ReadValue<TValue>() => currentValue is TValue v ? v : default;

        /// <summary>Host: sets the value that ReadValue returns (null clears it).</summary>
        public void SetValue(object value) { currentValue = value; }

        /// <summary>Binds the action to another control path; saved by SaveBindingOverridesAsJson.</summary>
        public void ApplyBindingOverride(string path) { overridePath = path; }

        /// <summary>Host: the action starts (raises started).</summary>
        public void Press() => Raise(started);
        /// <summary>Host: the action is performed, e.g. a hold completes (raises performed).</summary>
        public void Hold() => Raise(performed);
        /// <summary>Host: the action ends (raises canceled).</summary>
        public void Release() => Raise(canceled);

        /// <summary>Each handler is called in turn; one that throws is logged and the others still run, as in Unity.</summary>
        void Raise(Action<CallbackContext> handlers)
        {
            if (handlers == null) return;
            var context = new CallbackContext(interaction);
            foreach (Action<CallbackContext> handler in handlers.GetInvocationList())
            {
                try { handler(context); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        public struct CallbackContext
        {
            internal CallbackContext(IInputInteraction interaction) { this.interaction = interaction; }
            public IInputInteraction interaction { get; }
        }
    }

    public interface IInputInteraction { }

    public class Keyboard
    {
        public static Keyboard current { get; } = new Keyboard();
        public KeyControl eKey { get; } = new KeyControl();
    }

    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();
        public ButtonControl leftButton { get; } = new ButtonControl();
    }

    /// <summary>Engine.Reset's way back to the first state: every key released.</summary>
    internal static class InputState
    {
        internal static void ResetState()
        {
            Keyboard.current.eKey.Release();
            Mouse.current.leftButton.Release();
        }
    }
}

namespace UnityEngine.InputSystem.Interactions
{
    /// <summary>The hold interaction: performed once the control has been held long enough.</summary>
    public class HoldInteraction : IInputInteraction { }
}

namespace UnityEngine.InputSystem.Controls
{
    /// <summary>A key or button; the host presses and releases it.</summary>
    public class ButtonControl
    {
        bool pressed;
        public bool IsPressed() => pressed;
        /// <summary>Host: holds the button down.</summary>
        public void Press() { pressed = true; }
        /// <summary>Host: lets the button go.</summary>
        public void Release() { pressed = false; }
    }

    public class KeyControl : ButtonControl { }
}
