/*
 * Serializable day-cycle state: day count, light intensity, two reset timers, a day flag, the
 * current week day and a new-day flag.
 */
using UnityEngine;
[System.Serializable]
public class DayProfile
{
    public int NumberOfDays;
    public float GlobalLightIntensity;
    public float CurrentResetTimer;
    public float CurrentClockResetTimer;
    public bool isDay;
    public int CurrentWeekDay;
    public bool isNewDayTime;

}
