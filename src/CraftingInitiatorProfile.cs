/*
 * Serializable crafting state keyed by name, holding a cooking time, two fuel times and a nested
 * list of recipe profiles.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class CraftingInitiatorProfile
{
    public string CraftingInitiatorName;
    public float TimeToCook;
    public float fuelTime;
    public float TotalFuelTime;
    public List<CraftingRecepieProfile> craftingRecepieProfiles;
}
