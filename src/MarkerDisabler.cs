/*
 * Turns the marker handler off whenever this object becomes active and, if ShouldAutoEnable is
 * set, turns it back on after AutoEnableTimer seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MarkerDisabler : MonoBehaviour
{
    public MarkerHandler markerHandler;
    public bool ShouldAutoEnable;
    public float AutoEnableTimer;
    private void OnEnable()
    {
        markerHandler.enabled = false;
        if (ShouldAutoEnable) {

        StartCoroutine(EnableMarker());
        }
    }

    private IEnumerator EnableMarker()
    {
        // If this object is deactivated before the timer ends, the coroutine stops and the handler
        // stays off.
        yield return new WaitForSeconds(AutoEnableTimer);
        markerHandler.enabled = true;
    }
}
