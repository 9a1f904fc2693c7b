/*
 * Computes the content position that brings a given child of a ScrollRect into view: the negated
 * sum of the viewport's and the child's local positions.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ScrollRectExtensions {
    public static Vector2 GetSnapToPositionToBringChildIntoView(this ScrollRect instance, RectTransform child) {
        // A layout pass is forced first so that the positions of rows added this frame are
        // current.
        Canvas.ForceUpdateCanvases();
        Vector2 viewportLocalPosition = instance.viewport.localPosition;
        Vector2 childLocalPosition = child.localPosition;
        return new Vector2(
            0 - (viewportLocalPosition.x + childLocalPosition.x),
            0 - (viewportLocalPosition.y + childLocalPosition.y)
            );
    }

}
