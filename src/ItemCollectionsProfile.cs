/*
 * Serializable per-item flags keyed by name: one for hidden by buy and one for researched.
 */
using UnityEngine;
[System.Serializable]
public class ItemCollectionsProfile
{
    public string name;
    public bool isHiddenByBuy;
    public bool hasBeenResearched;

    
}
