using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds which workplaces are unlocked (the Mayor's quests) and which can be worked today.
/// </summary>
public class WorkManager : MonoBehaviour
{
    public List<WorkingPlace> workingPlace = new List<WorkingPlace>();

    public void UnlockWorkPlace(string placeName)
    {
        WorkingPlace place = GetWorkingPlace(placeName);
        if (place != null)
        {
            place.isUnlocked = true;
        }
        else
        {
            Debug.LogError("[WorkManager] No working place named " + placeName);
        }
    }

    /// <summary>
    /// Called at nightfall: every place can be worked once more.
    /// </summary>
    public void EnableWorking()
    {
        foreach (WorkingPlace place in workingPlace)
        {
            place.canWorkAgain = true;
        }
    }

    public WorkingPlace GetWorkingPlace(string placeName)
    {
        foreach (WorkingPlace place in workingPlace)
        {
            if (place.Name == placeName)
            {
                return place;
            }
        }
        return null;
    }
}
