/*
 * Serializable chicken state: an id, an egg-laying timer, and a position split into three float
 * fields.
 */
using UnityEngine;
[System.Serializable]
public class ChickenProfile
{
    public int ChickenId;
    public float CurrentTimeToLayEggs;
    public float ChickenPositionX;
    public float ChickenPositionY;
    public float ChickenPositionZ;

}
