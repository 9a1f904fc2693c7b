/*
 * Serializable unlock flag for one item, with category and display name.
 */
using UnityEngine;
[System.Serializable]
public class UnlockItemProfile
{
    public string UnlockCategoryName;
    public string UnlockItemName;
    public bool isUnlocked;
}
