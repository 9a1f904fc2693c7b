/*
 * Keeps a basement door closed until isOpen is set and UpdateBasementDoor is called, which swaps
 * in the open sprite and turns off the blocking collider; while it is closed, a player entering
 * its trigger gets a localized unavailable notice.
 */
using UnityEngine;
using UnityEngine.Localization;

public class BasementDoorManager : MonoBehaviour
{
    public bool isOpen = false;

    public Sprite BasementDoorOpenSprite;

    public void UpdateBasementDoor()
    {
        if (isOpen)
        {
            GetComponent<SpriteRenderer>().sprite = BasementDoorOpenSprite;
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && !isOpen)
        {
            var message = new LocalizedString("MainCityUI", "BasementUnavailableMessage");
            HandleBatNotification(message.GetLocalizedString());
        }
    }

    private void HandleBatNotification(string message)
    {
        FindObjectOfType<BatNotificationManager>().ShowNotification(message);
    }
}
