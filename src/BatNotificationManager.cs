/*
 * Shows messages raised by MarkerUnavailableHandler's static event by writing the text into a
 * panel and activating it; nothing here hides the panel again.
 */
using UnityEngine;
using UnityEngine.UI;

public class BatNotificationManager : MonoBehaviour
{
    public GameObject BatNotficationPanel;
    public Text NotificationText;
    void Start()
    {
        MarkerUnavailableHandler.onBatNotificationMessage += MarkerUnavailableHandler_onBatNotificationMessage;
    }

    private void MarkerUnavailableHandler_onBatNotificationMessage(string messageToShow)
    {
        ShowNotification(messageToShow);
    }

    public void ShowNotification(string someText)
    {
        NotificationText.text = someText;
        BatNotficationPanel.SetActive(true);
    }

    private void OnDestroy()
    {
        // Unsubscribing keeps the static event from calling into this destroyed component.
        MarkerUnavailableHandler.onBatNotificationMessage -= MarkerUnavailableHandler_onBatNotificationMessage;
    }
}
