/*
 * Shows the weekday and the days-awake count, then triggers the panel's Show animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;

public class WeekDayPanelManager : MonoBehaviour
{
    public Text DayText;
    public Text WeekText;
    public List<string> WeekDays;
    public void UpdateWeekInfo(int NumDays, int WeekDayNum)
    {
        // WeekDayNum indexes WeekDays, whose entries are used as keys in the DayList table.
        LocalizedString localKeyWeek = new LocalizedString("DayList", WeekDays[WeekDayNum]);
        WeekText.text = localKeyWeek.GetLocalizedString();

        var localKey = new LocalizedString("MainCityUI", "days_awake_text");
        Dictionary<string, string> input = new Dictionary<string, string>();
        // Shows NumDays plus one, so 0 displays as "1".
        input.Add("Days", (NumDays+1).ToString() ?? "");
        localKey.Arguments = new object[] { input };
        DayText.text = localKey.GetLocalizedString();
        GetComponent<Animator>().SetTrigger("Show");
    }
}
