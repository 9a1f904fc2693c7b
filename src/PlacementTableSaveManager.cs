/*
 * Saves and restores which recipes of a PlacementTable are visible, as a list of flags in recipe
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlacementTableSaveManager : MonoBehaviour
{
    public PlacementTable placementTable;
    public List<bool> GetReceipiesToSave()
    {
        List<bool> RecepieisVisibles = new List<bool>();
        foreach (PlacementTableRecepie item in placementTable.placementTableRecepies)
        {
            RecepieisVisibles.Add(item.isVisible);
        }

        return RecepieisVisibles;
    }

    /// <summary>
    /// Applies the flags by position and puts the table into load mode; recipes beyond the saved
    /// list keep their current visibility.
    /// </summary>
    public void SetRecepiesToSave(List<bool> isVisible)
    {
        int i = 0;
        placementTable.SetLoadMode();
        foreach (PlacementTableRecepie item in placementTable.placementTableRecepies)
        {
            if (i < isVisible.Count)
            {
                item.isVisible = isVisible[i];
                i++;
            }
        }

        
    }
}
