// Stand-in for a namespace the scripts only `using`: UnityEngine.EventSystems (engine not available here).
namespace UnityEngine.EventSystems { internal static class NamespacePlaceholder { } }
