// Stand-in for Unity Input System's InputActionMap (package not available here).
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public sealed class InputActionMap
    {
        private readonly List<InputAction> m_Actions = new List<InputAction>();

        internal InputActionMap(InputActionAsset asset, string name) { this.asset = asset; this.name = name; }

        public string name { get; }
        internal InputActionAsset asset { get; }
        public ReadOnlyArray<InputAction> actions => new ReadOnlyArray<InputAction>(m_Actions.ToArray());
        public bool enabled => m_Actions.Exists(a => a.enabled);

        internal InputAction AddAction(string name, bool isButton, bool isVector2)
        {
            var action = new InputAction(this, name, isButton, isVector2);
            m_Actions.Add(action);
            return action;
        }

        public void Enable() { foreach (var a in m_Actions.ToArray()) a.SetEnabled(true); }
        public void Disable() { foreach (var a in m_Actions.ToArray()) a.SetEnabled(false); }

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            // Matches by name only; the Input System also finds an action by its ID.
            var action = m_Actions.Find(a => string.Equals(a.name, actionNameOrId, StringComparison.OrdinalIgnoreCase));
            if (action == null && throwIfNotFound)
                throw new ArgumentException($"No action '{actionNameOrId}' in map '{name}'", nameof(actionNameOrId));
            return action;
        }

        public override string ToString() => name;
    }
}
