using UnityEngine;

using Pathfinding;

public class GridComputation : MonoBehaviour
{


    // Start is called before the first frame update
    void Start()
    {
        // The handler refreshes pathfinding inside this object's 3D Collider bounds each time a
        // GridRecalcTrigger raises the event.
        GridRecalcTrigger.onOtherSceneLoaded += GridRecalcTrigger_onOtherSceneLoaded;
       
    }

    /// <summary>
    /// updatePhysics makes A* re-check the colliders in the region instead of only changing node
    /// values.
    /// </summary>
    private void GridRecalcTrigger_onOtherSceneLoaded()
    {
       
            // get bounds from collider
            var bounds = GetComponent<Collider>().bounds;

            // create update object
            GraphUpdateObject guo = new GraphUpdateObject(bounds);

            // rescan graph after updating grid to this collider's bounds
            guo.updatePhysics = true;

            // update the scan
            AstarPath.active.UpdateGraphs(guo);

       
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnDestroy()
    {
        GridRecalcTrigger.onOtherSceneLoaded -= GridRecalcTrigger_onOtherSceneLoaded;
    }
}
