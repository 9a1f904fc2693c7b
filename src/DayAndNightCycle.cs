/*
 * Runs the in-game clock, the switch between day and night, and the sleep speed-up. UpdateTime
 * ticks once per second of scaled time, lowering two countdowns by the sleep multiplier and
 * turning the clock hand to match. When the day countdown hits zero, ResetDay flips isDay, which
 * makes Update fade the global light; each new day also advances the weekday, the day count,
 * achievements and analytics. HandleLoadFromSave restores the same state from a save, and
 * StopClock and StartClock pause and resume the tick chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class DayAndNightCycle : MonoBehaviour
{
    public float Multiplier = 0.1f;
    public float SleepMultiplier = 1.0f;
    /// <summary>
    /// Length of each day or night half in clock ticks; a full clock turn spans twice this.
    /// </summary>
    public float secondsToDayEnd;
    [Range(0, 1)] public float MinGlobalLightIntensity = 0.33f;
    public Light2D light2D;
    public GameObject SleepPanel;

    public int NumberOfDays;

    public WeekDayPanelManager weekDayPanelManager;
    public FoodStallManager foodStallManager;

    private float resetTimer;
    /// <summary>
    /// Counts down across day plus night from 2 * secondsToDayEnd and sets the clock hand angle;
    /// only HandleNextDay refills it.
    /// </summary>
    private float clockResetTimer;
    public bool isDay;
    /// <summary>
    /// Clock ticks per second of scaled time: 1 while awake, SleepMultiplier while asleep.
    /// </summary>
    private float _sleepMultiplier;
    private bool hasClockStopped;
    private int clockChain; // bumped by StartClock: a chain still waiting from before the stop then ends
    private ClockManager clockManager;
    /// <summary>
    /// Raised at each day or night flip; Update moves the light until it leaves the
    /// [MinGlobalLightIntensity, 1] range.
    /// </summary>
    private bool shouldUpdateLights;
    /// <summary>
    /// Set when a new day starts during sleep, so the week panel waits for HandleWakeup.
    /// </summary>
    private bool mustShowWeekday;
    private AchievementTracker achievementTracker;
    private WeekManager weekManager;
    private NPCNotifier nPCNotifier;

    /// <summary>
    /// Limits onSleepStop to once per day; ResetDay clears it.
    /// </summary>
    private bool hasBeenUpdatedForToday;
    private bool isFromLoad;

    public delegate void OnResetLight(bool isDay);
    public static event OnResetLight onResetLight;

    public delegate void OnResetLightOnLoad(bool isDay);
    public static event OnResetLightOnLoad onResetLightOnLoad;

    public delegate void OnSleepStop();
    public static event OnSleepStop onSleepStop;

    void Start()
    {

        hasBeenUpdatedForToday = false;

        // After a load, HandleLoadFromSave has already set the timers and isDay and started the
        // clock, so they must not be overwritten, nor a second clock started, here.
        if (!isFromLoad) {
            resetTimer = secondsToDayEnd;
            clockResetTimer = 2 * secondsToDayEnd;
            isDay = true;
        }

        _sleepMultiplier = 1.0f;
        // Found once here; HandleLoadFromSave looks clockManager and weekManager up again in case
        // it runs before Start.
        clockManager = FindObjectOfType<StatsManager>().clockManager;
        achievementTracker = FindObjectOfType<AchievementTracker>();
        weekManager = FindObjectOfType<WeekManager>();
        nPCNotifier = FindObjectOfType<NPCNotifier>();
        if (!isFromLoad)
            StartCoroutine(UpdateTime());
        SleepInitiator.onSleepStart += SleepInitiator_onSleepStart;
        SleepInitiator.onSleepStop += SleepInitiator_onSleepStop;
    }

    private void OnDestroy()
    {
        SleepInitiator.onSleepStart -= SleepInitiator_onSleepStart;
        SleepInitiator.onSleepStop -= SleepInitiator_onSleepStop;
    }
    void Update()
    {
        // With Multiplier 0.1, a full fade between 0.33 and 1 takes about 6.7 seconds of scaled
        // time.
        if (shouldUpdateLights) {
            if (isDay)
            {
                light2D.intensity += Time.deltaTime * Multiplier;
            }
            else
            {
                light2D.intensity -= Time.deltaTime * Multiplier;
            }

            // The test runs before the clamp, so the fade stops on the frame the intensity crosses
            // a bound, and the clamp then pins it there.
            if (light2D.intensity < MinGlobalLightIntensity || light2D.intensity > 1.0f)
            {
                shouldUpdateLights = false;
            }

            light2D.intensity = Mathf.Clamp(light2D.intensity, MinGlobalLightIntensity, 1.0f);
        }
    }

    private void SleepInitiator_onSleepStart()
    {
    }

    private void SleepInitiator_onSleepStop()
    {

        // Acts at most once per day and only in daytime; at night it only logs.
        if (!hasBeenUpdatedForToday) {
            Debug.Log("SleepInitiator_onSleepStop called  in Day and Night cycle + clockResetTimer: " + clockResetTimer.ToString());
            if (isDay) {
                onSleepStop?.Invoke();
                hasBeenUpdatedForToday = true;
            }
        }
       
    }

    IEnumerator UpdateTime()
    {
        int chain = clockChain;
        resetTimer -= 1 * _sleepMultiplier;
        clockResetTimer -= 1 * _sleepMultiplier;
        // Clamped so the hand stays at a full turn once the night ends, until HandleNextDay
        // refills the timer a frame later.
        clockResetTimer = Mathf.Clamp(clockResetTimer, 0.0f, 2 * secondsToDayEnd);
        // Worked example: with secondsToDayEnd 300 and clockResetTimer 450, the angle is 360 -
        // 0.75 * 360 = 90 degrees.
        float targetAngle = 360 - ((clockResetTimer / (2 * secondsToDayEnd)) * 360);
        clockManager.transform.eulerAngles = new Vector3(0, 0, 1) * targetAngle;

        if (resetTimer <= 0)
        {
            shouldUpdateLights = true;
            ResetDay();

            // Work and food stall flags reset when night begins, because ResetDay has already
            // flipped isDay.
            if (!isDay) {
                ResetWorkDay();
            }
        }

        yield return new WaitForSeconds(1.0f);

        // StopClock ends the chain here after the wait, and no tick runs again until StartClock.
        if (!hasClockStopped && chain == clockChain)
        {
            StartCoroutine(UpdateTime());
        }

    }

    /// <summary>
    /// Rebuilds clock, light, day count and weekday from saved values and starts a new tick chain.
    /// </summary>
    public void HandleLoadFromSave(bool isDayFromLoad, int NumberOfDaysFromLoad, float GlobalLightIntensity, float CurrentResetTimer, float CurrentClockResetTimer, int CurrentWeekDay, bool isNewDayTime) {

        try
        {
            // Cancels the running tick chain and any pending day-change coroutines, so only the
            // chain started below runs.
            StopAllCoroutines();
            isDay = isDayFromLoad;
            NumberOfDays = NumberOfDaysFromLoad;
            light2D.intensity = GlobalLightIntensity;
            // A daytime load always starts at full brightness; the saved intensity only matters at
            // night.
            if (isDay)
            {
                light2D.intensity = 1.0f;
            }

            light2D.intensity = Mathf.Clamp(light2D.intensity, MinGlobalLightIntensity, 1.0f);

            onResetLightOnLoad?.Invoke(isDay);

            resetTimer = CurrentResetTimer;

            if (!isNewDayTime)
            {
                // Saved timers use a scale where a whole day and night is 600; with
                // secondsToDayEnd 150, a saved 300 becomes 300 * 300 / 600 = 150.
                resetTimer = (resetTimer * 2 * secondsToDayEnd) / 600;
            }

            clockResetTimer = CurrentClockResetTimer;



            if (!isNewDayTime)
            {
                clockResetTimer = (clockResetTimer * 2 * secondsToDayEnd) / 600;
            }

            // A daytime load counts as the day's wake-up: onSleepStop fires now, and
            // SleepInitiator_onSleepStop will not fire it again today.
            if (isDay)
            {
                onSleepStop?.Invoke();
                hasBeenUpdatedForToday = true;
            }


            float targetAngle = 360 - ((clockResetTimer / (2 * secondsToDayEnd)) * 360);
            if (clockManager == null)
            {
                clockManager = FindObjectOfType<StatsManager>().clockManager;
            }
            clockManager.transform.eulerAngles = new Vector3(0, 0, 1) * targetAngle;


            if (weekManager == null)
            {
                weekManager = FindObjectOfType<WeekManager>();
            }

            weekManager.ShowCurrentDay(CurrentWeekDay);

            // Passing true raises no onResetLight; the load relies on onResetLightOnLoad above.
            if (!isDay) {
                ToggleOtherLights(isDay, true);
            }

            // Tells Start not to reset the timers nor start the clock again if it runs after this
            // load.
            isFromLoad = true;
            StartCoroutine(UpdateTime());
        }
        catch (System.Exception e) {
            Debug.LogError(e);
            StartCoroutine(UpdateTime());
        }
    }

    public float GetResetTimer() {
        return resetTimer;
    }

    public float GetClockResetTimer()
    {
        return clockResetTimer;
    }

    public bool GetIsDay() {
        return isDay;
    }

    /// <summary>
    /// Called when resetTimer runs out: refills that half, then updates the characters and, on
    /// entering day, advances the date a frame later.
    /// </summary>
    void ResetDay()
    {
        isDay = !isDay;
        hasBeenUpdatedForToday = false;
        resetTimer = secondsToDayEnd;
        StartCoroutine(UpdateCharacterControllers(isDay));

        if (isDay) {
            StartCoroutine(HandleNextDay());
        }
    }

    void ChangeToNextDay() {
        weekManager.ChangeToNextDay();
        // The sermon's weekly flag resets as the weekday moves, so the sermon day has one sermon.
        FindObjectOfType<SermonStarter>().ResetSermonDoneForWeek();

        // During sleep the weekday panel is held back and shown by HandleWakeup instead.
        if (_sleepMultiplier == 1.0f)
        {
            StartCoroutine(ShowWeekInfo());
        }
        else {
            mustShowWeekday = true;
        }
    }

    /// <summary>
    /// Worked example: NumberOfDays 9 becomes 10 before both the analytics event and the
    /// achievement check see it.
    /// </summary>
    IEnumerator HandleNextDay() {
        yield return null;
        ChangeToNextDay();
        NumberOfDays++;
        // Refilled after the clamp in UpdateTime held it at zero, starting the next full turn.
        clockResetTimer = 2 * secondsToDayEnd;
        clockManager.ResetClockRotation();
        StartCoroutine(HandleAnalytics("DaysInGame", "Days", NumberOfDays.ToString()));
        achievementTracker.HandleDaysAchievment(NumberOfDays);
        nPCNotifier.ResetHasShownTodayFlag();
    }

    IEnumerator ShowWeekInfo() {
        yield return null;
        weekDayPanelManager.UpdateWeekInfo(NumberOfDays, weekManager.CurrentDay);
    }

    /// <summary>
    /// Waits 2 seconds (not while asleep, so the player wakes and saves after it), then re-enables
    /// every character and sends it to its day or night destination before toggling other lights.
    /// </summary>
    IEnumerator UpdateCharacterControllers(bool isDay)
    {
        if (_sleepMultiplier == 1.0f)
        {
            yield return new WaitForSeconds(2.0f);
        }
        List<CharacterController> characterControllers = FindObjectOfType<CharacterListManager>().characterControllers;
        foreach (CharacterController characterController in characterControllers)
        {
            characterController.gameObject.SetActive(true);
            characterController.HandleResetDestination(isDay);
        }

        ToggleOtherLights(isDay, false);
    }

    void ToggleOtherLights(bool isDay, bool _isFromLoad) {
        if (!_isFromLoad)
        {
            onResetLight?.Invoke(isDay);
        }
    }

    /// <summary>
    /// Both factors apply at once and WaitForSeconds also shrinks in real time, so with
    /// SleepMultiplier 4 both timers fall by 16 per real second.
    /// </summary>
    public void HandleSleep()
    {
        _sleepMultiplier = SleepMultiplier;
        clockManager.HandleSleepAndWakeUp(_sleepMultiplier);
        Time.timeScale = _sleepMultiplier;
        SleepPanel.SetActive(true);
    }

    public void HandleWakeup()
    {
        _sleepMultiplier = 1;
        clockManager.HandleSleepAndWakeUp(_sleepMultiplier);
        Time.timeScale = _sleepMultiplier;
        SleepPanel.SetActive(false);

        if (mustShowWeekday) {
            StartCoroutine(ShowWeekInfo());
            mustShowWeekday = false;
        }
    }

    public void StopClock()
    {
        // A tick already waiting sees this flag after its wait and does not reschedule.
        hasClockStopped = true;
        clockManager.StopClockMovement();
    }

    public void StartClock()
    {
        hasClockStopped = false;
        clockChain++;
        clockManager.RestartClock();
        // Ticks at once, so the clock moves a step as soon as it resumes.
        StartCoroutine(UpdateTime());
    }

    void ResetWorkDay() {

        // WorkManager may be absent; the food stall is reset either way.
        WorkManager workManager = FindObjectOfType<WorkManager>();

        if (workManager != null) {
            workManager.EnableWorking();
        }

        foodStallManager.isDoneForTheDay = false;
    }

    IEnumerator HandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue)
    {
        yield return null;
        FindObjectOfType<UnityAnalyticsManager>().TriggerAnalytics(CustomEventName, CustomEventKey, CustomEventValue);
    }
}
