// Stand-in for Unity Input System's UnityEngine.InputSystem.UI namespace (package not available here); src/ only `using`s it.
namespace UnityEngine.InputSystem.UI
{
    internal static class NamespacePlaceholder { }
}
