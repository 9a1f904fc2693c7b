// Stand-in for Unity Input System's IInputActionCollection/IInputActionCollection2 and InputControlScheme (package not available here).
using System.Collections.Generic;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public interface IInputActionCollection : IEnumerable<InputAction>
    {
        ReadOnlyArray<InputDevice>? devices { get; set; }
        ReadOnlyArray<InputControlScheme> controlSchemes { get; }
        bool Contains(InputAction action);
        void Enable();
        void Disable();
    }

    public interface IInputActionCollection2 : IInputActionCollection
    {
        InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false);
    }

    // The assets built here carry no control schemes; the type exists for controlSchemes.
    public struct InputControlScheme { }
}
