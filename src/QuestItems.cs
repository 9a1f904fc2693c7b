/*
 * Pairs an item name with a quantity of that item.
 */
using UnityEngine;

[System.Serializable]
public class QuestItems
{
    public string ItemName;
    public int ItemQuantity;
}
