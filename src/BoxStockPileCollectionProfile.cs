/*
 * Serializable box totals with a nested list of per-pile profiles, which is null on a newly
 * constructed instance.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class BoxStockPileCollectionProfile
{
    public int TotalBoxes;
    public int AlreadySubmitted;
    public List<BoxStockPileManagerProfile> boxStockPileManagerProfiles;
}
