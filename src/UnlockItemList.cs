/*
 * Named, serializable group of UnlockItem entries; its list starts empty, not null.
 */
using System.Collections.Generic;

[System.Serializable]
public class UnlockItemList
{
    public string UnlockItemCollectionName;
    public List<UnlockItem> unlockItems = new List<UnlockItem>();
}
