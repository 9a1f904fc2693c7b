// Stand-in for namespaces the scripts only `using`: UnityEngine.EventSystems, Michsky.UI.ModernUIPack (engine and asset not available here).
namespace UnityEngine.EventSystems { internal static class NamespaceMarker { } }
namespace Michsky.UI.ModernUIPack { internal static class NamespaceMarker { } }
