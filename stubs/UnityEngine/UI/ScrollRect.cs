// Stand-in for Unity's UnityEngine.UI.ScrollRect and UnityEngine.Canvas (engine not available here).
namespace UnityEngine.UI
{
    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        // 0 is the bottom, 1 the top; kept as set (no layout runs here).
        public float verticalNormalizedPosition = 1f;
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        // Layout is not computed here, so positions are always current.
        public static void ForceUpdateCanvases() { }
    }
}
