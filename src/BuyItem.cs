/*
 * BuyItem is one configured stock entry with its drop prefab; CartItem holds one visit's chosen
 * quantity.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;

[System.Serializable]
public class BuyItem
{
    public string ItemName;
    public int Price;

    public GameObject ItemPrefab;
}

public class CartItem
{
    public string ItemName;
    public int Price;
    public int Quantity;
}
