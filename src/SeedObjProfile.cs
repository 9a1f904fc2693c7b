/*
 * Serializable crop state of one plowed plot: seed, growth stage, time.
 */
using UnityEngine;

[System.Serializable]
public class SeedObjProfile
{
   public string SeedName;

    public bool isGrowingCrop;
    public float TimeInThisStage;
    public int Stage;

}
