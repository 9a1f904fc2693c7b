/*
 * Serializable trunk contents, tied to its trunk by SaveId, plus static flag.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class TrunkItemsProfile 
{
    public int SaveId;
    public bool isStatic;

    public List<LightItem> TrunkItems;
}
