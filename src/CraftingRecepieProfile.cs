/*
 * Serializable pair of a recipe name and its quantity, which CraftingInitiatorProfile stores in
 * its list.
 */
using UnityEngine;
[System.Serializable]
public class CraftingRecepieProfile
{
    public int RecepieQuantity;
    public string RecepieName;
}
