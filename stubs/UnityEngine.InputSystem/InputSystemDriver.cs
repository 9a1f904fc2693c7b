// The host's device side of the Input System stand-in (not a Unity API): the host and tests press,
// release and move actions by "Map/Action", and plug devices in and out.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public static class InputSystemDriver
    {
        // Every asset built by FromJson (each `new PlayerInputActions()` builds one); destroyed ones drop out.
        private static readonly List<InputActionAsset> assets = new List<InputActionAsset>();
        // "map/action" (lower case) of every action ever built -> whether it holds a Vector2.
        private static readonly Dictionary<string, bool> known = new Dictionary<string, bool>();
        // The controls' current values, one per "map/action", shared by all assets.
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static readonly List<InputDevice> devices = new List<InputDevice>();

        static InputSystemDriver() { Reset(); }

        internal static void Register(InputActionAsset asset)
        {
            assets.Add(asset);
            foreach (var a in asset) known[Key(a.path)] = a.isVector2;
        }

        internal static object ValueOf(InputAction action)
            => values.TryGetValue(Key(action.path), out var v) && v.GetType() == action.defaultValue.GetType() ? v : action.defaultValue;

        // Button down (float actions go to 1): started then performed. Returns how many enabled actions it reached.
        public static int Press(string path) => Set(path, 1f, false);
        // Button up (float actions go to 0): canceled on the actions in progress.
        public static int Release(string path) => Set(path, 0f, false);
        // Press then release; returns what Press returned.
        public static int Tap(string path) { int n = Press(path); Release(path); return n; }
        // A Vector2 action (Select, Movement): performed with the value; Vector2.zero cancels.
        public static int Move(string path, Vector2 value) => Set(path, value, true);
        // A float action (Run, or a button by its value): performed with the value; 0 cancels.
        public static int SetValue(string path, float value) => Set(path, value, false);

        public static InputDevice AddDevice(string name)
        {
            var device = new InputDevice(name);
            devices.Add(device);
            InputSystem.RaiseDeviceChange(device, InputDeviceChange.Added);
            return device;
        }

        public static void RemoveDevice(InputDevice device)
        {
            if (devices.Remove(device)) InputSystem.RaiseDeviceChange(device, InputDeviceChange.Removed);
        }

        // Forgets every asset and control value; devices back to a desktop's Keyboard and Mouse.
        public static void Reset()
        {
            assets.Clear(); values.Clear(); devices.Clear();
            devices.Add(new InputDevice("Keyboard"));
            devices.Add(new InputDevice("Mouse"));
        }

        private static string Key(string path) => path.ToLowerInvariant();

        private static int Set(string path, object value, bool vector2)
        {
            string key = Key(path ?? "");
            if (!known.TryGetValue(key, out bool isVector2))
                throw new ArgumentException($"No action '{path}' in any input asset (expected \"Map/Action\")", nameof(path));
            if (isVector2 != vector2)
                throw new InvalidOperationException($"Action '{path}' holds a {(isVector2 ? "Vector2: use Move" : "float: use Press/Release/SetValue")}");
            values[key] = value;
            bool actuated = value is Vector2 v ? v != Vector2.zero : (float)value != 0f;
            assets.RemoveAll(a => a == null);
            // Only actions enabled when the input arrives receive it, not those a callback enables.
            var targets = new List<InputAction>();
            foreach (var asset in assets.ToArray())
            {
                var action = asset.FindAction(path);
                if (action != null && action.enabled) targets.Add(action);
            }
            foreach (var action in targets) action.Drive(value, actuated);
            return targets.Count;
        }
    }
}
