/*
 * Acts as a trigger that blocks the player until they hold a "Farming Permit". On contact it waits
 * one frame, then either deactivates itself or shows a localized bat notification saying the
 * permit is missing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Localization;

public class FarminUnblocker : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            StartCoroutine(GetPlayerController());
        }
    }
    IEnumerator GetPlayerController()
    {
        // Waits one frame before looking up the PlayerController and its ItemManager.
        yield return null;
        if (FindObjectOfType<PlayerController>().GetComponent<ItemManager>().hasItem("Farming Permit"))
        {
            gameObject.SetActive(false);
        }
        else
        {
            // Table "MainCityUI", entry "FarmersPermitUnavailableMessage".
            LocalizedString content = new LocalizedString("MainCityUI", "FarmersPermitUnavailableMessage");
            StartCoroutine(HandleBatNotification(content.GetLocalizedString()));
        }

    }

    IEnumerator HandleBatNotification(string message)
    {
        yield return null;
        FindObjectOfType<BatNotificationManager>().ShowNotification(message);
    }
}
