/*
 * Turns the marker handler back on whenever this object becomes active.
 */
using UnityEngine;

public class MarkerEnabler : MonoBehaviour
{
    public MarkerHandler markerHandler;
    private void OnEnable()
    {
        markerHandler.enabled = true;
    }
}
