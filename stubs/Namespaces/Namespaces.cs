// Stand-in for the StarterAssets, CodeMonkey.Utils and Michsky.UI.ModernUIPack namespaces: the scripts only import them.
namespace StarterAssets
{
    internal static class NamespacePlaceholder { }
}

namespace CodeMonkey.Utils
{
    internal static class NamespacePlaceholder { }
}

namespace Michsky.UI.ModernUIPack
{
    internal static class NamespacePlaceholder { }
}
