/*
 * Tracks a stone pile of up to five stones and shows StoneSprites[count], so the array needs
 * entries for indices 0 to 5. The count is kept in TotalStones and mirrored as "Stone" in the
 * ItemManager on the same object. Start takes the count from the ItemManager when it holds stones.
 * AddStone and UseStone change both values together, redraw the sprite and show a localized
 * consumption notification. AddStone also plays a sound and raises an analytics event.
 */
using Michsky.UI.ModernUIPack;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class StoneStockPileManager : MonoBehaviour
{
    public int TotalStones;
    public Sprite[] StoneSprites;
    private SpriteRenderer spriteRenderer;
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Draws the serialized count first, in case the ItemManager holds no stones.
        spriteRenderer.sprite = StoneSprites[TotalStones];
        LightItem lightItem = new LightItem();
        lightItem.name = "Stone";
        ItemManager itemManager=GetComponent<ItemManager>();
        // When the ItemManager holds stones, its quantity overrides TotalStones, and it must also
        // stay within 0–5.
        if(itemManager.hasItem(lightItem.name))
        {
            TotalStones = itemManager.GetItemQuantity("Stone");
            spriteRenderer.sprite = StoneSprites[itemManager.GetItemQuantity("Stone")];
        }
    }

    /// <summary>
    /// Only redraws the sprite from the ItemManager's quantity; TotalStones is left unchanged.
    /// </summary>
    public void ShowUpdatedSprite()
    {
        ItemManager itemManager = GetComponent<ItemManager>();
        if (itemManager.hasItem("Stone"))
        {
            spriteRenderer.sprite = StoneSprites[itemManager.GetItemQuantity("Stone")];
        }
    }
    public void UseStone(int quantity, bool removeFromItemManager)
    {
        // Asking for more than TotalStones does nothing and shows no message. With 3 stones,
        // UseStone(2, true) leaves 1 and shows sprite 1.
        if(quantity<=TotalStones)
        {
            TotalStones -= quantity;
            // False when the caller has already taken the stones from the ItemManager.
            if (removeFromItemManager)
                GetComponent<ItemManager>().RemoveItems("Stone", quantity);
            spriteRenderer.sprite = StoneSprites[TotalStones];
            LocalizedString localizedString = new LocalizedString("MainCityUI", "stoneconsumemessage");
            localizedString.Arguments = new object[] { new Dictionary<string, string> { { "quantity", quantity.ToString() } } };
            HandleNotification(localizedString.GetLocalizedString());
        }
    }
    public delegate void OnHandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue);
    public static event OnHandleAnalytics onHandleAnalytics;
    public bool AddStone()
    {
        // A full pile of 5 returns false and changes nothing. A pile of 4 becomes 5 and returns
        // true.
        if (TotalStones < 5)
        {
            LightItem lightItem = new LightItem();
            lightItem.name = "Stone";
            GetComponent<ItemManager>().AddItem(lightItem, 1);
            AudioSource audioSource = GetComponent<AudioSource>();
            if(audioSource!=null)
            {
                audioSource.Play();
            }
            TotalStones++;
            spriteRenderer.sprite = StoneSprites[TotalStones];
            LocalizedString localizedString = new LocalizedString("MainCityUI", "stonemessage");
            HandleNotification(localizedString.GetLocalizedString());
            // Reports the new total as a string, for example "5" after filling the pile.
            HandleAnalytics("STONEDEPOSITED", "TOTALSTONES", TotalStones.ToString());
            return true;
        }
        return false;
    }

    private void HandleNotification(string message)
    {
        ConsumtionNotificationManager consumtionNotificationManager = FindObjectOfType<ConsumtionNotificationManager>();
        consumtionNotificationManager.ShowNotifications(message);
    }
    private void HandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue)
    {
        onHandleAnalytics?.Invoke(CustomEventName, CustomEventKey, CustomEventValue);
    }
}
