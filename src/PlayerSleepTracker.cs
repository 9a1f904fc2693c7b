using System.Collections;
using UnityEngine;

/// <summary>
/// Counts awake seconds and flags the player as needing sleep after MaxDays full day-night cycles.
/// </summary>
public class PlayerSleepTracker : MonoBehaviour
{
    public float Timer;
    public int MaxDays;
    public GameObject SleepIndicator;
 
    private float SecondsToDayEnd;
    private bool needsSleep;
    // Start is called before the first frame update
    void Start()
    {
        SecondsToDayEnd = FindObjectOfType<DayAndNightCycle>().secondsToDayEnd;
    }

    // Hiding the player (sleep, death, sermon) stops the check; it resumes when the player is shown.
    void OnEnable()
    {
        if (!needsSleep)
        {
            StartCoroutine(HandleSleepCheck());
        }
    }

    IEnumerator HandleSleepCheck()
    {
        yield return new WaitForSeconds(1f);
        // Once sleep is needed the coroutine stops rescheduling itself; only ResetTimer restarts
        // it.
        if (!needsSleep)
        {
            Timer++;
            if(GetCurrentAwakeDays() >= MaxDays)
            {
                needsSleep = true;
                SleepIndicator.SetActive(true);
                GetComponent<PlayerController>().UpdateNeedsSleep(true);
            }
            StartCoroutine(HandleSleepCheck());
        }
    }

    public void ResetTimer()
    {
        // The check loop stopped only if sleep was needed; while it still runs, it is not started again.
        bool checkStopped = needsSleep;
        Timer = 0f;
        needsSleep = false;
        SleepIndicator.SetActive(false);
        GetComponent<PlayerController>().UpdateNeedsSleep(false);

        // StartCoroutine fails on an inactive object; a hidden player restarts the check in OnEnable.
        if (checkStopped && isActiveAndEnabled)
        {
            try
            {
                StartCoroutine(HandleSleepCheck());
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
         
        }
   
    }

    private int GetCurrentAwakeDays()
    {
        // A day is two SecondsToDayEnd spans; with 120 seconds, Timer 480 gives floor(480/240) = 2
        // days.
        return (int)Mathf.Floor(Timer / (SecondsToDayEnd * 2f));
    }
}
