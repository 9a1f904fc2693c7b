// Stand-in for the UnityEngine.Tilemaps and UnityEngine.SocialPlatforms namespaces: the scripts only import them.
namespace UnityEngine.Tilemaps
{
    internal static class NamespacePlaceholder { }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class NamespacePlaceholder { }
}
