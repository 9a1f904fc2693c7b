/*
 * Holds a list of seed definitions and finds one by exact name with a linear scan. It returns the
 * first match, or null if no name matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class SeedManager : MonoBehaviour
{
    public List<SeedInfo> seedInfos;

    public SeedInfo GetSeedInfo(string name)
    {
        foreach (SeedInfo seedinfo in seedInfos)
        {
            if (seedinfo.SeedName == name)
            {
                return seedinfo;
            }
        }
        return null;
    }
}

[System.Serializable]
public class SeedInfo
{
    public string SeedName;
    public Sprite Stage1;
    public Sprite Stage2;
    public Sprite Stage3;
    public int DaysToGrow;
}
