/*
 * Counts down a demo time limit in real-time minutes that ignore the time scale, shows the
 * remaining time on a text label, and reveals an end message when it runs out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DemoTimeManager : MonoBehaviour
{
    public Text HourText;
    public int TotalMinutes;
    public GameObject DemoEndMessage;
    void Start()
    {
        StartCoroutine(UpdateTime());
    }

    IEnumerator UpdateTime()
    {
        yield return new WaitForSecondsRealtime(60);
        if (TotalMinutes > 0)
        {
            TotalMinutes--;
            ShowUpdatedTimeOnCanvas();
            StartCoroutine(UpdateTime());

        }
        else
        {
            EndDemo();
        }
    }

    public void ShowUpdatedTimeOnCanvas()
    {
        string MinutesString;
        if ((TotalMinutes%60) >= 10)
        {
            MinutesString = (TotalMinutes%60).ToString();
        }
        else
        {
            MinutesString = 0 + (TotalMinutes%60).ToString();
        }
        // Hours always get a leading zero and minutes are padded to two digits, so 65 minutes
        // shows "01 : 05".
        HourText.text = 0+((TotalMinutes/60).ToString()) + " : " + MinutesString;
    }

    void EndDemo()
    {
        DemoEndMessage.SetActive(true);
    }
}
