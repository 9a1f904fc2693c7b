/*
 * Serializable workplace state: unlocked, can work again, times worked.
 */
using UnityEngine;

[System.Serializable]
public class WorkingPlaceProfile
{
    public string Name;
    public bool isUnlocked;
    public bool canWorkAgain;
    public int TimesWorked;
}
