/*
 * Subscribes at Start to the static onHandleAnalytics events of nine classes and turns each raised
 * event into a Unity Analytics custom event with a single key and value parameter. It unsubscribes
 * from the same nine on destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class UnityAnalyticsManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The events are static, so OnDestroy must remove the same nine handlers or they keep
        // pointing at this destroyed component.
        GardeningCanvasManager.onHandleAnalytics += onHandleAnalytics;
        FishingStarter.onHandleAnalytics += onHandleAnalytics;
        InventoryCanvasManager.onHandleAnalytics += onHandleAnalytics;
        PlatformDetector.onHandleAnalytics += onHandleAnalytics;
        SermonStarter.onHandleAnalytics += onHandleAnalytics;
        StoneStockPileManager.onHandleAnalytics += onHandleAnalytics;
        TimberStockPileManager.onHandleAnalytics += onHandleAnalytics;
        UpgradeCanvasManager.onHandleAnalytics += onHandleAnalytics;
        CustomerSpawner.onHandleAnalytics += onHandleAnalytics;

    }

    void onHandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue)
    {
        TriggerAnalytics(CustomEventName, CustomEventKey, CustomEventValue);
    }

    public void TriggerAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue)
    {
        // Example: the arguments Fishing, fish and trout send a custom event named Fishing with
        // one parameter, fish = trout.
        Analytics.CustomEvent(CustomEventName, new Dictionary<string, object>
        {
            {CustomEventKey,CustomEventValue}
        });
    }
    private void OnDestroy()
    {
        GardeningCanvasManager.onHandleAnalytics -= onHandleAnalytics;
        FishingStarter.onHandleAnalytics -= onHandleAnalytics;
        InventoryCanvasManager.onHandleAnalytics -= onHandleAnalytics;
        PlatformDetector.onHandleAnalytics -= onHandleAnalytics;
        SermonStarter.onHandleAnalytics -= onHandleAnalytics;
        StoneStockPileManager.onHandleAnalytics -= onHandleAnalytics;
        TimberStockPileManager.onHandleAnalytics -= onHandleAnalytics;
        UpgradeCanvasManager.onHandleAnalytics -= onHandleAnalytics;
        CustomerSpawner.onHandleAnalytics -= onHandleAnalytics;
    }
}
