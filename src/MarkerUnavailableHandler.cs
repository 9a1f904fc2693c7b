/*
 * Shows an unavailable message when the player enters the trigger while this component is enabled.
 * The message is the localized MainCityUI entry named by MessageName, sent out through the static
 * onBatNotificationMessage event. StartShowingBatNotification looks up the string again on each
 * call instead of using the copy cached in Start.
 */
using Michsky.UI.ModernUIPack;
using UnityEngine;
using UnityEngine.Localization;

public class MarkerUnavailableHandler : MonoBehaviour
{
    public string MessageName;
    private string MessageToShowWhenUnavailable;

    public delegate void OnBatNotificationMessage(string messageToShow);
    public static event OnBatNotificationMessage onBatNotificationMessage;
    void Start()
    {
        LocalizedString localizedString = new LocalizedString("MainCityUI", MessageName);
        MessageToShowWhenUnavailable = localizedString.GetLocalizedString();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player")&&enabled==true)
        {
            StartShowingBatNotification();
        }
    }

    public void StartShowingBatNotification()
    {
        LocalizedString localizedString = new LocalizedString("MainCityUI", MessageName);
        HandleBatNotification(localizedString.GetLocalizedString());
    }
    private void HandleBatNotification(string message)
    {
        onBatNotificationMessage?.Invoke(message);
    }
}
