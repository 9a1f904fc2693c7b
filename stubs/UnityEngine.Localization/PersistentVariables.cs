// Stand-in for Unity Localization's SmartFormat.PersistentVariables namespace (only imported by the scripts).
namespace UnityEngine.Localization.SmartFormat.PersistentVariables
{
    internal static class NamespacePlaceholder { }
}
