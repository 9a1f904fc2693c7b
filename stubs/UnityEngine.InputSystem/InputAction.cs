// Stand-in for Unity Input System's InputAction and InputAction.CallbackContext (package not available here).
using System;

namespace UnityEngine.InputSystem
{
    public sealed class InputAction
    {
        internal enum Phase { Started, Performed, Canceled }

        public struct CallbackContext
        {
            private readonly object m_Value;
            private readonly Phase m_Phase;
            internal CallbackContext(InputAction action, Phase phase, object value) { this.action = action; m_Phase = phase; m_Value = value; }
            public InputAction action { get; }
            public bool started => m_Phase == Phase.Started;
            public bool performed => m_Phase == Phase.Performed;
            public bool canceled => m_Phase == Phase.Canceled;
            public TValue ReadValue<TValue>() where TValue : struct => action.Convert<TValue>(m_Value);
        }

        internal readonly InputActionMap map;
        internal readonly bool isButton, isVector2;
        private bool m_InProgress;

        internal InputAction(InputActionMap map, string name, bool isButton, bool isVector2)
        {
            this.map = map; this.name = name; this.isButton = isButton; this.isVector2 = isVector2;
        }

        public string name { get; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> started, performed, canceled;

        internal string path => map.name + "/" + name;
        internal object defaultValue => isVector2 ? (object)Vector2.zero : 0f;

        // The current value of the control behind the action; default while the action is disabled.
        public TValue ReadValue<TValue>() where TValue : struct
            => enabled ? Convert<TValue>(InputSystemDriver.ValueOf(this)) : default;

        internal TValue Convert<TValue>(object value) where TValue : struct
        {
            if (value is TValue v) return v;
            throw new InvalidOperationException($"Cannot read value of type '{typeof(TValue).Name}' from action '{path}' (its value type is '{defaultValue.GetType().Name}')");
        }

        internal void SetEnabled(bool on)
        {
            if (enabled == on) return;
            enabled = on;
            // Disabling an action in progress cancels it, as Unity does.
            if (!on && m_InProgress) { m_InProgress = false; Raise(canceled, Phase.Canceled, defaultValue); }
        }

        // The device side changed this action's control. Buttons: started+performed on press,
        // canceled on release. Values: started+performed when leaving zero, performed on each
        // change, canceled on returning to zero.
        internal void Drive(object value, bool actuated)
        {
            if (!enabled) return;
            if (actuated)
            {
                if (!m_InProgress)
                {
                    m_InProgress = true;
                    Raise(started, Phase.Started, value);
                    if (!enabled || !m_InProgress) return;
                    Raise(performed, Phase.Performed, value);
                }
                else if (!isButton) Raise(performed, Phase.Performed, value);
            }
            else if (m_InProgress)
            {
                m_InProgress = false;
                Raise(canceled, Phase.Canceled, value);
            }
        }

        private void Raise(Action<CallbackContext> handlers, Phase phase, object value)
            => handlers?.Invoke(new CallbackContext(this, phase, value));

        public override string ToString() => path;
    }
}
