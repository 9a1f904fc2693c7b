/*
 * A dropped item that flies toward the player and is added to the ItemManager once the player
 * enters its trigger and the inventory has room for it. Trigger enter waits two frames while it
 * finds the player's ItemManager and checks the remaining space. Update then moves the item, and
 * FixedUpdate adds it within 0.5 units, raises a localized message event and destroys it 0.1 s
 * later. The static ItemManager.onSpaceFull event updates the space flags of every pickup at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class PickableItem : MonoBehaviour
{
    public GameObject Player;
    public LightItem item;
    public float Speed;
    /// <summary>
    /// Freezes the item entirely; set at spawn when the inventory was full, and by onSpaceFull.
    /// </summary>
    public bool isSpaceFull;

    public delegate void OnConsumptionMessage(string messageToShow);
    public static event OnConsumptionMessage onConsumptionMessage;

    private ItemManager itemManager;
    /// <summary>
    /// False until the player's trigger enter finds enough space, so the item stays put until then.
    /// </summary>
    private bool canBePickedUp;
    public float TimeToPickup;
    /// <summary>
    /// Stops a second AddItem during the 0.1 s before destruction.
    /// </summary>
    private bool isGettingPickedUp;
    private bool hasSpace;
    void Start()
    {
        hasSpace = true;
        PlayerController playerController = FindObjectOfType<PlayerControllerManager>().playerController;
        
        itemManager=playerController.GetComponent<ItemManager>();
        // Static subscription, removed in OnDestroy.
        ItemManager.onSpaceFull += HandleSpaceFull;
    }

    // Update is called once per frame
    void Update()
    {
        if (isSpaceFull)
        {
            return;
        }
        if (!canBePickedUp || !hasSpace)
        {
            return;
        }
        // Speed is in units per second, so each step scales with frame time.
        transform.position = Vector2.MoveTowards(transform.position, Player.transform.position, Speed * Time.deltaTime);

    }

    private void FixedUpdate()
    {
        if (isSpaceFull)
        {
            return;
        }
        if (!canBePickedUp || !hasSpace)
        {
            return;
        }
        // Pickup radius of 0.5 units.
        if (Vector2.Distance(transform.position, Player.transform.position) < 0.5f)
        {
            if (!canBePickedUp || !hasSpace)
            {
                return;
            }
            
            if (!isGettingPickedUp)
            {
                if (hasSpace)
                {
                    if (itemManager != null)
                    {
                        isGettingPickedUp = true;
                        itemManager.AddItem(item);
                        LocalizedString localizedItemString;
                        LocalizedString localizedString;
                        string CurrentString;
                        Dictionary<string, string> Params;
                        string ItemName;
                        localizedItemString = new LocalizedString { TableReference = "ItemsCollection", TableEntryReference = item.name };
                        ItemName = localizedItemString.GetLocalizedString();

                        localizedString = new LocalizedString { TableReference = "MainCityUI", TableEntryReference = "itemAddMessage" };

                        Params = new Dictionary<string, string>{
                    { "itemname", ItemName
                    }};

                        localizedString.Arguments = new object[] { Params };
                        CurrentString = localizedString.GetLocalizedString();
                        // The message is raised as a static event rather than shown here; it names
                        // the item via the itemAddMessage entry.
                        onConsumptionMessage?.Invoke(CurrentString);
                        StartCoroutine(HandlePostAdd());
                    }
                }
            }
        }

    }

    IEnumerator HandlePostAdd()
    {
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
    }
    private void HandleSpaceFull(bool newSpace)
    {
        // The argument means space is available, so the two flags are set as opposites.
        isSpaceFull = !newSpace;
        hasSpace = newSpace;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (isSpaceFull)
        {
            return;
        }
        if (collision.CompareTag("Player"))
        {
            Player=collision.gameObject;
            StartCoroutine(HandleOnTriggerEnter2D());
        }
    }

    private IEnumerator HandleOnTriggerEnter2D()
    {
        yield return null;
        PlayerController playerController = FindObjectOfType<PlayerController>();
        if (playerController == null)
        {
            playerController = FindObjectOfType<PlayerControllerManager>().playerController;
        }
        itemManager = playerController.GetComponent<ItemManager>();
        StartCoroutine(HandleSpaceCalculationForItem(itemManager));
    }

    private IEnumerator HandleSpaceCalculationForItem(ItemManager _itemManager)
    {
        yield return null;
        // Needs remaining space at least equal to the item's SpaceRequired: 5 remaining with 2
        // required leaves 3 and is pickable; with 6 required it leaves -1 and is not.
        if (_itemManager.remainingSpace - GetItemFromItemsCollection(item.name).SpaceRequired >= 0)
        {
            canBePickedUp = true;
            hasSpace = true;
        }
        else
        {
            canBePickedUp = false;
            hasSpace = false;
        }

    }

    private void OnDestroy()
    {
        ItemManager.onSpaceFull -= HandleSpaceFull;
    }

    public void SetHasSpace()
    {
        hasSpace=true;
    }

    private IEnumerator HandleNotification(string message)
    {
        yield return null;
        ConsumtionNotificationManager consumtionNotificationManager=FindObjectOfType<ConsumtionNotificationManager>();
        consumtionNotificationManager.ShowNotifications(message);
    }

    /// <summary>
    /// Linear search by name in the scene's ItemsCollection; returns null when no entry matches.
    /// </summary>
    private Item GetItemFromItemsCollection(string name)
    {
        ItemsCollection collection = FindObjectOfType<ItemsCollection>();
        foreach (Item item in collection.items)
        {
            if (item.name == name)
            {
                return item;
            }
        }
        return null;
    }
}
