/*
 * Keeps clock settings for other code to set: the day length copied from the scene's
 * DayAndNightCycle in Start, a sleep multiplier that starts at 1, and a stopped flag switched by
 * StopClockMovement and RestartClock.
 */
using UnityEngine;

public class ClockManager : MonoBehaviour
{
    private DayAndNightCycle dayAndNightCycle;
     private float dayTime;

     private float _sleepMultiplier;
     private bool hasStopped = false;
    // Start is called before the first frame update
    void Start()
    {
        dayAndNightCycle = FindObjectOfType<DayAndNightCycle> ();
         dayTime = dayAndNightCycle.secondsToDayEnd;

         _sleepMultiplier = 1;
    }

    public void ResetClockRotation()
    {
        transform.Rotate(new Vector3(0,0,0));
    }
    public void HandleSleepAndWakeUp(float SleepMultiplier)
     {
          _sleepMultiplier = SleepMultiplier;
     }

     public void StopClockMovement()
     {
          
          hasStopped = true;
     }

     public void RestartClock()
     {
          hasStopped = false;
     }
}
