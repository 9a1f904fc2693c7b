/*
 * Serializable pair of egg carton counts: the total and the number already submitted.
 */
using UnityEngine;
[System.Serializable]
public class EggCartonStockPileProfile
{
    public int TotalEggCartons;
    public int AlreadySubmitted;
}
