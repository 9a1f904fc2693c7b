/*
 * Switches the three fishing UI panels on and off. ShowFishingOption also caches the
 * KeyProgressManager under the start panel, and UpdateValue forwards progress to it. UpdateValue
 * does nothing before the first ShowFishingOption or if no KeyProgressManager is found.
 */
using UnityEngine;

public class FishingCanvasManager : MonoBehaviour
{
    public GameObject StartFishingPanel;
    public GameObject FishingPanel;
    public GameObject FishingPullPanel;

    KeyProgressManager keyProgressManager;
    public void ShowFishingOption()
    {
        StartFishingPanel.SetActive(true);
        // The lookup runs after activation because GetComponentInChildren skips inactive objects
        // by default.
        keyProgressManager = StartFishingPanel.GetComponentInChildren<KeyProgressManager>();
    }

    public void HideFishingOption()
    {
        StartFishingPanel.SetActive(false);
    }

    public void UpdateValue(float progress)
    {
        if(keyProgressManager != null)
        {
            keyProgressManager.SetProgress(progress);
        }

    }


    public void StartFishing()
    {
        FishingPanel.SetActive(true);
    }

    public void StopFishing()
    {
        FishingPanel.SetActive(false);
    }



    public void StartPullBack()
    {
        FishingPullPanel.SetActive(true);
    }

    public void StopPullBack()
    {
        FishingPullPanel.SetActive(false);
    }

}
