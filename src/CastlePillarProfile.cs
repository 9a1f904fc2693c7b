/*
 * Serializable pair of a string id and an int selection, the same shape as CastleUpdaterProfile.
 */
using UnityEngine;
[System.Serializable]
public class CastlePillarProfile
{
    public string id;
    public int selected;
}
