/*
 * Serializable cat state made of two int counters and one float feeding timer.
 */
using UnityEngine;
[System.Serializable]
public class CatProfile
{
    public int LoveMeter;
    public float CurrentTimeToFeed;
    public int TimesAlreadyFed;

}
