/*
 * Each time this object is enabled, if a SawHorseBatTracker exists, shows the tutorial indicator
 * and lets the tracker advance the quest; with no tracker, nothing happens.
 */
using UnityEngine;

public class SawHorseTutorialHelper : MonoBehaviour
{
    public GameObject TutorialIndicator;

    private void OnEnable()
    {
        HandleSawHorseBatTracker();
    }

    private void HandleSawHorseBatTracker()
    {
        SawHorseBatTracker sawHorseBatTracker = FindObjectOfType<SawHorseBatTracker>();
        if(sawHorseBatTracker != null)
        {
            ShowTutorialIndicatorOnBat();
            sawHorseBatTracker.HandleSawHorseCreation();
        }
    }

    private void ShowTutorialIndicatorOnBat()
    {
        TutorialIndicator.SetActive(true);
    }
}
