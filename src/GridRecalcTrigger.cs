using UnityEngine;
using Pathfinding;

/// <summary>
/// On Start, rescans the pathfinding graph within this object's 2D circle and box collider bounds,
/// using whichever of the two exist.
/// </summary>
public class GridRecalcTrigger : MonoBehaviour
{
    /// <summary>
    /// The event is never raised in this class; subscribers depend on some other caller to raise
    /// it.
    /// </summary>
    public delegate void OnOtherSceneLoaded();
    public static event OnOtherSceneLoaded onOtherSceneLoaded;
    float StartTime = 2f;
    // Start is called before the first frame update
    private void Start()
    {
        var circleCollider = GetComponent<CircleCollider2D>();
        if (circleCollider != null)
        {
            // get bounds from collider
            var bounds = circleCollider.bounds;

            // create update object
            GraphUpdateObject guo = new GraphUpdateObject(bounds);

            // rescan graph after updating grid to this collider's bounds
            guo.updatePhysics = true;

            // update the scan
            AstarPath.active.UpdateGraphs(guo);
        }
        var boxCollider = GetComponent<BoxCollider2D>();
        if (boxCollider != null)
        {
            // get bounds from collider
            var bounds = boxCollider.bounds;

            // create update object
            GraphUpdateObject guo = new GraphUpdateObject(bounds);

            // rescan graph after updating grid to this collider's bounds
            guo.updatePhysics = true;

            // update the scan
            AstarPath.active.UpdateGraphs(guo);
        }

    }

}
