/*
 * Counts logs in a stockpile, mirrors them in the object's own ItemManager and shows one sprite
 * per count. AddTimber adds one log to both the count and the ItemManager but stops at five.
 * UseTimber removes logs from the count and, optionally, from the ItemManager. ShowUpdatedSprite
 * refreshes the sprite from the ItemManager alone. Adds and uses post localized notifications, and
 * adds also raise the static analytics event and can trigger a tutorial step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class TimberStockPileManager : MonoBehaviour
{
    public delegate void OnHandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue);
    public static event OnHandleAnalytics onHandleAnalytics;
    /// <summary>
    /// Used directly as an index into LogSprites, so the array needs a sprite for every count that
    /// can occur, 0 through 5 via AddTimber.
    /// </summary>
    public int TotalLogs;
    public Sprite[] LogSprites;
    public bool HasTutorial;
    private SpriteRenderer spriteRenderer;
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // TotalLogs sets the initial sprite. If ItemManager holds logs, its quantity overrides
        // that, and TotalLogs takes the same count.
        spriteRenderer.sprite = LogSprites[TotalLogs];

        var _item = new LightItem();
        _item.name = "Log";

        var _itemManager = GetComponent<ItemManager>();

        if (_itemManager.hasItem("Log"))
        {
            TotalLogs = _itemManager.GetItemQuantity("Log");
            spriteRenderer.sprite = LogSprites[_itemManager.GetItemQuantity("Log")];
        }
    }

    /// <summary>
    /// Reads the ItemManager quantity for the sprite but leaves TotalLogs unchanged; with no Log
    /// item the sprite stays as it is.
    /// </summary>
    public void ShowUpdatedSprite()
    {
        var _itemManager = GetComponent<ItemManager>();

        if (_itemManager.hasItem("Log"))
        {
            spriteRenderer.sprite = LogSprites[_itemManager.GetItemQuantity("Log")];
        }
    }

    /// <summary>
    /// Requests above TotalLogs are ignored without any notice. Example: with 5 logs, using 2
    /// leaves TotalLogs at 3 and shows sprite index 3. With removeFromItemManager false, only the
    /// count and the sprite change.
    /// </summary>
    public void UseTimber(int quantity, bool removeFromItemManager)
    {
        if (quantity <= TotalLogs)
        {
            TotalLogs -= quantity;

            if (removeFromItemManager)
            {
                GetComponent<ItemManager>().RemoveItems("Log", quantity);
            }

            spriteRenderer.sprite = LogSprites[TotalLogs];

            var _logMessage = new LocalizedString("MainCityUI", "logconsumemessage");
            var _arguments = new Dictionary<string, string>();
            _arguments.Add("quantity", quantity.ToString());
            _logMessage.Arguments = new Dictionary<string, string>[] { _arguments };
            HandleNotification(_logMessage.GetLocalizedString());
        }
    }

    /// <summary>
    /// Returns false without changing anything once there are five logs; otherwise the log goes
    /// into both the ItemManager and the count.
    /// </summary>
    public bool AddTimber()
    {
        if (TotalLogs < 5)
        {
            var _item = new LightItem();
            _item.name = "Log";

            GetComponent<ItemManager>().AddItem(_item, 1);

            var _audioSource = GetComponent<AudioSource>();

            if (_audioSource != null)
            {
                _audioSource.Play();
            }

            TotalLogs += 1;
            spriteRenderer.sprite = LogSprites[TotalLogs];
            var _logMessage = new LocalizedString("MainCityUI", "logmessage");
            HandleNotification(_logMessage.GetLocalizedString());

            // The tutorial step fires only when this add brings the count to exactly 4.
            if (HasTutorial)
            {
                HandleTutorial();
            }

            // The reported value is the count after the add.
            HandleAnalytics("LOGDEPOSITED", "TOTALLOGS", TotalLogs.ToString());

            return true;
        }

        return false;
    }

    private void HandleTutorial()
    {
        if (TotalLogs == 4)
        {
            GetComponentInChildren<TutorialForTimberStockPile>().HandleLogDeposit();
        }
    }

    private void HandleNotification(string message)
    {
        FindObjectOfType<ConsumtionNotificationManager>().ShowNotifications(message);
    }

    private void HandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue)
    {
        onHandleAnalytics?.Invoke(CustomEventName, CustomEventKey, CustomEventValue);
    }
}
