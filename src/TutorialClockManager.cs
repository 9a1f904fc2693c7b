/*
 * Each time the object is enabled, waits one frame, then stops or starts the DayAndNightCycle
 * clock according to StopTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialClockManager : MonoBehaviour
{
    public bool StopTime;
    private void OnEnable()
    {
        StartCoroutine(HandleEnable());
    }

    IEnumerator HandleEnable()
    {
        // Waits one frame before looking up the DayAndNightCycle.
        yield return null;
        DayAndNightCycle clock = FindObjectOfType<DayAndNightCycle>();
        if (StopTime)
        {
            clock.StopClock();
        }
        else
        {
            clock.StartClock();
        }
    }
}
