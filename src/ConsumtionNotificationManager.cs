/*
 * Shows consumption messages one panel at a time. Messages come from the static
 * PickableItem.onConsumptionMessage event and are appended to a list. Index 0 of that list is
 * always the message on screen. A panel is created only when the list was empty before the add.
 * The head is removed only when the current panel calls ShowNextNotification(true), which then
 * spawns the panel for the new head.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsumtionNotificationManager : MonoBehaviour
{
    public GameObject ConsumptionNotificationPanelPrefab;
    /// <summary>
    /// Created in Start, so ShowNotifications must not run before Start.
    /// </summary>
    List<string> NotificationListInQueue;

    // Start is called before the first frame update
    void Start()
    {
        NotificationListInQueue = new List<string>();
        // The static event outlives this object, so OnDestroy removes this handler.
        PickableItem.onConsumptionMessage += onConsumptionMessage;
    }

    void onConsumptionMessage(string messageToShow)
    {
        ShowNotifications(messageToShow);
    }

    public void ShowNotifications(string Notification)
    {
        // A non-empty list means a panel is already up. For example, A arrives on an empty list
        // and its panel appears; B arrives while A is showing, so B only waits in the list until
        // A's panel calls back.
        bool isNotificationShowing = true;
        if (NotificationListInQueue.Count == 0)
        {
            isNotificationShowing = false;
        }
        NotificationListInQueue.Add(Notification);
        if (!isNotificationShowing)
        {
            ShowNextNotification();
        }
        
    }

    public void ShowNextNotification()
    {
        if (NotificationListInQueue.Count > 0)
        {
            // Reads the head but does not remove it; removal waits for the panel's callback.
            var messageToShow = NotificationListInQueue[0];
            GameObject NewPanel = Instantiate(ConsumptionNotificationPanelPrefab);
            // Passing false keeps the prefab's local layout under this object instead of its world
            // position.
            NewPanel.transform.SetParent(this.transform, false);
            NewPanel.GetComponent<ConsumptionPanel>().SetUpNewPanel(GetComponent<ConsumtionNotificationManager>(), messageToShow);
        }
    }

    /// <summary>
    /// Passing false does nothing.
    /// </summary>
    public void ShowNextNotification(bool fromOtherNotification)
    {
        if (fromOtherNotification)
        {
            //Remove this animation from array
            NotificationListInQueue.RemoveAt(0);
            ShowNextNotification();
        }
    }
    private void OnDestroy()
    {
        PickableItem.onConsumptionMessage -= onConsumptionMessage;
    }
}
