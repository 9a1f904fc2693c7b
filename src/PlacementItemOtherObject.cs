/*
 * Holds an id and returns this object's PlacementTableItemDestroy as its save state.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlacementItemOtherObject : MonoBehaviour
{
    public int id;

    public PlacementTableItemDestroy GetSaveState()
    {
        return GetComponent<PlacementTableItemDestroy>();
    }
}
