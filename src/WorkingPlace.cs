using System;

/// <summary>
/// A workplace's state in WorkManager; Name matches CustomerSpawner.WorkPlaceName and the
/// AchievementTracker.HandleWork place names ("Garage", "Coffee Shop", "Restaurant").
/// </summary>
[Serializable]
public class WorkingPlace
{
    public string Name;
    public bool isUnlocked;
    // Cleared by a finished shift, set again at nightfall by WorkManager.EnableWorking.
    public bool canWorkAgain = true;
    public int TimesWorked;
}
