/*
 * Serializable level of one upgrade, identified by its save id.
 */
using UnityEngine;
[System.Serializable]
public class UpgrageManagerProfile
{
    public int id;
    public int CurrentLevel;
}
