/*
 * When enabled, sets the stockpile collection's available box count to BoxToShow and refreshes its
 * availability.
 */
using UnityEngine;

public class FarmerQuestShowBox : MonoBehaviour
{
    public int BoxToShow = 0;
    public BoxStockPileCollection boxStockPileCollection;

    private void OnEnable()
    {
        boxStockPileCollection.TotalAvailable = BoxToShow;
        boxStockPileCollection.UpdateBoxStockPileAvailability();
    }
}
