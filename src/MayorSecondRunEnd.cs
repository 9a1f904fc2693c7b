/*
 * When enabled, unlocks "Coffee Shop" and "Restaurant" and turns on the farmer's marker.
 */
using UnityEngine;

public class MayorSecondRunEnd : MonoBehaviour
{

    public MarkerHandler FarmerMarkerHandler;
    private void OnEnable()
    {
        WorkManager workManager = FindObjectOfType<WorkManager>();
        
        workManager.UnlockWorkPlace("Coffee Shop");
        workManager.UnlockWorkPlace("Restaurant");

        FarmerMarkerHandler.enabled = true;
    }
}
