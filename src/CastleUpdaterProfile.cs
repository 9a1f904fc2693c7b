/*
 * Serializable pair of a string id and an int selection, the same shape as CastlePillarProfile.
 */
using UnityEngine;
[System.Serializable]
public class CastleUpdaterProfile
{
    public string id;
    public int selected;

}
