// Stand-in for Unity Input System's InputActionAsset (package not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public class InputActionAsset : ScriptableObject, IInputActionCollection2
    {
        private readonly List<InputActionMap> m_Maps = new List<InputActionMap>();

        // Reads {"name", "maps": [{"name", "actions": [{"name", "type": "Button"|"Value", "expectedControlType"}]}]};
        // bindings and control schemes in the JSON are ignored: the host drives actions by "Map/Action".
        public static InputActionAsset FromJson(string json)
        {
            var root = JObject.Parse(json);
            var asset = new InputActionAsset();
            asset.name = (string)root["name"];
            foreach (JObject m in (root["maps"] as JArray) ?? new JArray())
            {
                var map = new InputActionMap(asset, (string)m["name"]);
                foreach (JObject a in (m["actions"] as JArray) ?? new JArray())
                {
                    map.AddAction((string)a["name"], (string)a["type"] == "Button", (string)a["expectedControlType"] == "Vector2");
                }
                asset.m_Maps.Add(map);
            }
            InputSystemDriver.Register(asset);
            return asset;
        }

        public ReadOnlyArray<InputActionMap> actionMaps => new ReadOnlyArray<InputActionMap>(m_Maps.ToArray());
        public ReadOnlyArray<InputDevice>? devices { get; set; }
        /// <summary>
        /// Always empty, even when the JSON defines control schemes, unlike the Input System, which
        /// loads them from the asset.
        /// </summary>
        public ReadOnlyArray<InputControlScheme> controlSchemes => new ReadOnlyArray<InputControlScheme>(new InputControlScheme[0]);

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            // Matches by name only; the Input System also finds a map by its ID here.
            var map = m_Maps.Find(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase));
            if (map == null && throwIfNotFound)
                throw new ArgumentException($"Cannot find action map '{nameOrId}' in '{name}'", nameof(nameOrId));
            return map;
        }

        // "Map/Action", or a bare action name (the first map holding it wins).
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            InputAction action = null;
            int slash = actionNameOrId.IndexOf('/');
            if (slash >= 0) action = FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1));
            else foreach (var m in m_Maps) if ((action = m.FindAction(actionNameOrId)) != null) break;
            if (action == null && throwIfNotFound)
                throw new ArgumentException($"No action '{actionNameOrId}' in '{name}'", nameof(actionNameOrId));
            return action;
        }

        public bool Contains(InputAction action) => action != null && m_Maps.Contains(action.map);
        public IEnumerator<InputAction> GetEnumerator() => m_Maps.SelectMany(m => m.actions).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Enable() { foreach (var m in m_Maps) m.Enable(); }
        public void Disable() { foreach (var m in m_Maps) m.Disable(); }
    }
}
