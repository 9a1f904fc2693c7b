/*
 * Serializable record for one pile: an id, whether it has a box, the box type and the price.
 */
using UnityEngine;
[System.Serializable]
public class BoxStockPileManagerProfile
{
    public int id;
    public bool hasBox;
    public int boxType;
    public int Price;
}
