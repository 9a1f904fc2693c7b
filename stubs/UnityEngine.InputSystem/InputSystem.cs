// Stand-in for Unity Input System's InputSystem, InputDevice and InputDeviceChange (package not available here).
using System;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Only two kinds of change exist here; the Input System also reports others, such as
    /// Disconnected and Reconnected.
    /// </summary>
    public enum InputDeviceChange { Added, Removed }

    public class InputDevice
    {
        public string name { get; }
        internal InputDevice(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public static class InputSystem
    {
        public static ReadOnlyArray<InputDevice> devices => new ReadOnlyArray<InputDevice>(InputSystemDriver.devices.ToArray());
        public static event Action<InputDevice, InputDeviceChange> onDeviceChange;
        internal static void RaiseDeviceChange(InputDevice device, InputDeviceChange change) => onDeviceChange?.Invoke(device, change);
    }
}
