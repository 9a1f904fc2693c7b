/*
 * Tracks an inventory as a list of LightItem entries matched by name, and keeps remainingSpace
 * equal to TotalSpace minus the sum of each entry's quantity times the SpaceRequired of the
 * matching Item in a scene ItemsCollection. The public methods that change quantities find the
 * entry with GetItemIndex, edit it, and then call UpdateRemainingSpace. That method recomputes
 * space and, only when isInPlayer is set, raises onItemManagerChanged and onSpaceFull. For the
 * player, Start also resolves the collection and begins a repeating coroutine that sets hasSpace
 * back to true every TotalNoSpaceTime seconds. Most messages are shown one frame later by
 * coroutines that look up a notification manager in the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Tilemaps;

public class ItemManager : MonoBehaviour
{
    /// <summary>
    /// Raised from UseItem each time a "Stone Axe" unit breaks and the caller passed an empty
    /// message.
    /// </summary>
    public delegate void OnFirstAxeDestroyed();
    public static event OnFirstAxeDestroyed onFirstAxeDestroyed;

    /// <summary>
    /// Receives false when the player's inventory is full (remainingSpace at or below zero) and
    /// true otherwise.
    /// </summary>
    public delegate void OnSpaceFull(bool hasSpace);
    public static event OnSpaceFull onSpaceFull;

    /// <summary>
    /// Raised on every UpdateRemainingSpace call in the player's manager, whether or not anything
    /// changed.
    /// </summary>
    public static event OnItemManagerChanged onItemManagerChanged;
    public delegate void OnItemManagerChanged();
    /// <summary>
    /// Gates the Start setup, the events, and the tutorial, checker, task and achievement hooks;
    /// non-player managers only recompute space.
    /// </summary>
    public bool isInPlayer;
    /// <summary>
    /// Names are kept unique by AddItem, which merges by name; every lookup returns the first entry
    /// with a matching name.
    /// </summary>
    public List<LightItem> items;
    /// <summary>
    /// Can go negative, e.g. TotalSpace 10 with two entries of SpaceRequired 3 and quantity 2 each
    /// gives 10 - 12 = -2.
    /// </summary>
    public int remainingSpace;
    public int TotalSpace;
    public GameObject Fire2KeyFromStatsCanvas;
    /// <summary>
    /// Set false when a recompute finds the inventory full; the repeating coroutine sets it true
    /// again within TotalNoSpaceTime seconds, even if the inventory is still full.
    /// </summary>
    public bool hasSpace = true;
    private float CurrentTotalNoSpaceTime;
    private float TotalNoSpaceTime = 5f;
    /// <summary>
    /// Catalogue of full Item definitions that supplies SpaceRequired, edibility and durability for
    /// each name.
    /// </summary>
    private ItemsCollection itemsCollection;
    private void Start()
    {
        // player items will start with this script
        if (!isInPlayer)
        {
            return;
        }
        // The collection must be resolved before UpdateRemainingSpace, because CalculateTotalSpace
        // reads it for every entry.
        itemsCollection = FindObjectOfType<ItemsCollection>();
        UpdateRemainingSpace();
        StartCoroutine(UpdateViaCoroutine());
    }

    /// <summary>
    /// Shows the message in the same frame, unlike HandleNotification, which waits one frame first.
    /// </summary>
    private void HandleBatNotification(string message)
    {
        BatNotificationManager batNotificationManager = FindObjectOfType<BatNotificationManager>();
        batNotificationManager.ShowNotification(message);
    }


    /// <summary>
    /// Each run waits, clears the no-space state, then starts a fresh copy of itself, so the cycle
    /// lasts as long as the component runs coroutines.
    /// </summary>
    IEnumerator UpdateViaCoroutine()
    {
        yield return new WaitForSeconds(TotalNoSpaceTime);
        if (!hasSpace)
        {
            hasSpace = true;
        }
        StartCoroutine(UpdateViaCoroutine());
    }

    /*
     * Update remaining space
     */
    private void UpdateRemainingSpace()
    {
        // Non-player managers skip the Start setup, so the collection is looked up here on first
        // use.
        if (itemsCollection == null)
        {
            itemsCollection = FindObjectOfType<ItemsCollection>();
        }
        remainingSpace = TotalSpace;

        remainingSpace -= CalculateTotalSpace();
        // Only the player's inventory broadcasts changes and full or not-full state.
        if (isInPlayer)
        {
            onItemManagerChanged?.Invoke();
            // Exactly zero counts as full, so filling the last unit of space already triggers the
            // message.
            if (remainingSpace <= 0)
            {
                hasSpace = false;
                onSpaceFull?.Invoke(false);
                // Runs on every recompute that finds the inventory full, so each add while full
                // shows the message again.
                ShowNoSpaceNotification();
            }
            else
            {
                hasSpace = true;
                onSpaceFull?.Invoke(true);
            }
        }
    }

    /*
     * Gets true when player has item
     */
    public bool hasItem(string name)
    {
        // Linear search comparing names exactly and case-sensitively.
        foreach (LightItem item in items)
        {
            if (item.name == name)
            {
                return true;
            }
        }
        return false;
    }

    /*
     * Returns item quantity
     */
    public int GetItemQuantity(string name)
    {
        // Returns the quantity of the first matching entry, or 0 when the name is absent.
        foreach (LightItem item in items)
        {
            if (item.name == name)
            {
                return item.quantity;
            }
        }
        return 0;
    }

    /*
     * Returns Total space cumulative
     */
    public int CalculateTotalSpace()
    {
        // Example: entries with SpaceRequired 2 × quantity 3 and SpaceRequired 1 × quantity 4 give
        // 6 + 4 = 10.
        int spaceCalculated = 0;
        foreach (var item in items)
        {
            spaceCalculated += GetItemFromItemsCollection(item.name).SpaceRequired * item.quantity;
        }
        return spaceCalculated;
    }

    /*
     * Returns index
     */
    public int GetItemIndex(string name)
    {
        // The index is incremented before the comparison, so the first element yields 0; the
        // method returns the first match, or -1 when none matches.
        int index = -1;
        bool match = false;
        foreach (LightItem item in items)
        {
            index++;
            if (item.name == name)
            {
                match = true;
            }

            if (match)
            {
                return index;
            }
        }
        return -1;
    }

    /*
     * Show notification for on space full
     */
    private void ShowNoSpaceNotification()
    {
        CurrentTotalNoSpaceTime = TotalNoSpaceTime;
        hasSpace = false;
        // Text comes from the "MainCityUI" string table.
        LocalizedString localizedString = new LocalizedString("MainCityUI", "nospaceininventorymessage");
        StartCoroutine(HandleNotification(localizedString.GetLocalizedString()));

    }

    /*
     * Consumes an edible item, returns true when stamina or health was gained
     */
    public bool ConsumeItem(string name)
    {
        // Returns true only if stamina or health was actually raised. A missing name, an entry
        // with zero quantity or a non-edible item returns false and changes nothing.
        int index = GetItemIndex(name);

        bool hasConsumed = false;
        if (index > -1)
        {
            if (items[index].quantity <= 0)
            {
                hasConsumed = false;
                return hasConsumed;
            }

            Item item = GetItemFromItemsCollection(items[index].name);

            if (item.isEdible)
            {
                bool startedEating = false;
                bool startedDrinking = false;

                PlayerController playerController = GetComponent<PlayerController>();


                // AddStamina clamps at MaxStamina, so a large gain near the cap is partly lost.
                if (playerController.Stamina < playerController.MaxStamina)
                {
                    playerController.AddStamina(item.StaminaGainedAfterEating);
                    startedEating = true;
                }

                // Health is compared against the fixed cap of 100 that AddHealth clamps to.
                if (playerController.Health < 100)
                {
                    playerController.AddHealth(item.HealthGainedAfterEating);
                    startedDrinking = true;

                }

                // One unit is used up even when both stats were already full and nothing was
                // gained.
                items[index].quantity = items[index].quantity - 1;


                LocalizedString localizedString = new LocalizedString("MainCityUI", "itemconsumemessage");
                Dictionary<string, string> consumeMessageDictionary = new Dictionary<string, string>
                {
                    {"itemname", name}
                };
                // The "itemname" key fills the placeholder of the localized consume message.
                localizedString.Arguments = new[] { consumeMessageDictionary };
                StartCoroutine(HandleNotification(localizedString.GetLocalizedString()));

                if (items[index].quantity == 0)
                {
                    // RemoveItemFromList already recomputes space, and the call below recomputes
                    // it a second time.
                    RemoveItemFromList(index);
                }

                if (startedDrinking || startedEating)
                {
                    hasConsumed = true;
                }
                else
                {
                    hasConsumed = false;
                }
                UpdateRemainingSpace();
            }
            else
            {
                hasConsumed = false;
                return hasConsumed;
            }
        }
        return hasConsumed;
    }

    /// <summary>
    /// Waits one frame before looking up the manager, then shows the message.
    /// </summary>
    private IEnumerator HandleNotification(string message)
    {
        yield return null;
        ConsumtionNotificationManager consumtionNotificationManager = FindObjectOfType<ConsumtionNotificationManager>();
        consumtionNotificationManager.ShowNotifications(message);
    }

    /*
     * Returns bool based on of item needs to be destroyed
     */
    public bool UseItem(string name, string message)
    {
        // Durability: a currentHealth of zero or less means a fresh unit that starts from
        // totalHealth. With totalHealth 10 and healthPerUse 3, uses leave 7, 4, 1 and then -2,
        // which breaks one unit and returns true. The stored -2 makes the next unit in the stack
        // start fresh at 10.
        int index = GetItemIndex(name);

        bool destroy = false;

        if (index > -1)
        {
            if (items[index].quantity <= 0)
            {
                destroy = false;
                return destroy;
            }

            Item item = GetItemFromItemsCollection(items[index].name);
            int health = item.totalHealth;
            if (items[index].currentHealth > 0)
            {
                health = items[index].currentHealth;
            }

            int usageDecrement = item.healthPerUse;
            health -= usageDecrement;

            items[index].currentHealth = health;

            if (health <= 0)
            {
                destroy = true;
                items[index].quantity = items[index].quantity - 1;
                // A non-empty message goes to the consumption notification; an empty one selects
                // the default bat notification path.
                if (message != "")
                {
                    StartCoroutine(HandleNotification(message));
                }
                else
                {
                    Debug.Log(name + " | DESTROYED");
                    if (name == "Stone Axe" && onFirstAxeDestroyed != null)
                    {
                        onFirstAxeDestroyed?.Invoke();
                    }

                    // The "name" argument fills the placeholder of the "BatDestroyNotification"
                    // entry in "DialogueCollection".
                    LocalizedString localizedString = new LocalizedString("DialogueCollection", "BatDestroyNotification");
                    Dictionary<string, string> consumeMessageDictionary = new Dictionary<string, string>
                                {
                                    {"name", name}
                                };
                    localizedString.Arguments = new[] { consumeMessageDictionary };
                    HandleBatNotification(localizedString.GetLocalizedString());
                }

                if (items[index].quantity == 0)
                {
                    // The entry is removed directly here; space is recomputed once below.
                    items.RemoveAt(index);
                }
            }
            UpdateRemainingSpace();
            return destroy;
        }
        return destroy;
    }


    /*
     * Removes item from the inventory
     */
    public bool RemoveItems(string name, int quantity)
    {
        // Returns true only if the entry still exists with quantity above zero afterwards. With
        // quantity 5, removing 3 leaves 2 and returns true, while removing 5 or more deletes the
        // entry and returns false. An absent name returns false.
        int index = GetItemIndex(name);

        bool itemNameHasQuantity = false;
        try
        {
            if (index > -1)
            {
                itemNameHasQuantity = true;
                items[index].quantity -= quantity;
                //not using the remove item function
                if (items[index].quantity <= 0)
                {
                    items.RemoveAt(index);
                    itemNameHasQuantity = false;
                    UpdateRemainingSpace();
                    return itemNameHasQuantity;
                }
                UpdateRemainingSpace();
                return itemNameHasQuantity;
            }
        }
        catch (Exception ex)
        {
            // Exceptions are logged, not rethrown, and the flag's current value is returned.
            Debug.LogError(ex);
        }
        return itemNameHasQuantity;
    }



    /*
     * Add an item in to the inventory list (LightItem is the scriptable object with less attributes)
     */
    public void AddItem(LightItem item)
    {

        // An existing name gains exactly one unit whatever item.quantity holds. A new name stores
        // the passed LightItem object itself, so later quantity edits act on that object.
        int quantity = 0;
        // condition to check if item name exists or add quantity
        if (hasItem(item.name))
        {
            int itemIndex = GetItemIndex(item.name);
            items[itemIndex].quantity++;
            quantity = items[itemIndex].quantity;
        }
        else
        {
            // Achievements and tasks fire only on the first acquisition of a name, before it is
            // added.
            AddItemAchievment(item.name);
            items.Add(item);
            quantity = 1;
        }

        //trigger tutorial items
        TriggerTutorialEvent(item.name);
        TriggerPlayerItemChecker(item.name, quantity);

        UpdateRemainingSpace();
    }


    /// <summary>
    /// Same as the single-unit overload, but for a new name it overwrites the passed object's
    /// quantity before storing it.
    /// </summary>
    public void AddItem(LightItem item, int quantity)
    {
        int _quantity = 0;
        // condition to check if item name exists or add quantity
        if (hasItem(item.name))
        {
            int itemIndex = GetItemIndex(item.name);
            items[itemIndex].quantity += quantity;
            _quantity = items[itemIndex].quantity;
        }
        else
        {
            AddItemAchievment(item.name);
            item.quantity = quantity;
            items.Add(item);
            _quantity = quantity;
        }

        //trigger tutorial items
        TriggerTutorialEvent(item.name);
        TriggerPlayerItemChecker(item.name, _quantity);

        UpdateRemainingSpace();
    }

    /// <summary>
    /// Passes the total quantity after the add, and does nothing when the PlayerItemChecker
    /// component is disabled.
    /// </summary>
    private void TriggerPlayerItemChecker(string _itemName, int _itemQuantity)
    {
        if (isInPlayer)
        {
            PlayerItemChecker playerItemChecker = GetComponent<PlayerItemChecker>();
            if (playerItemChecker.enabled)
            {
                playerItemChecker.HandleItem(_itemName, _itemQuantity);
            }
        }
    }

    private void TriggerTutorialEvent(string itemName)
    {
        if (isInPlayer)
        {
            PlayerTutorialHelper playerTutorialHelper = GetComponent<PlayerTutorialHelper>();
            if (playerTutorialHelper.enabled)
            {
                playerTutorialHelper.HandleItem(itemName);
            }
        }
    }

    //Handle tasks when ever a new item is added
    private void HandleCompleteTaskOnAddItem(string itemname)
    {
        // Reached only through AddItemAchievment, so each task is completed on first acquisition
        // of the named item.
        if (isInPlayer)
        {
            if (itemname == "Planetary Stone")
            {
                TaskManager taskManager = FindObjectOfType<TaskManager>();
                taskManager.CompleteTask("053");
            }
            else if (itemname == "Home Owner's Permit")
            {
                TaskManager taskManager = FindObjectOfType<TaskManager>();
                taskManager.CompleteTask("004");
            }
        }
    }

    //Trigger item achievement
    private void AddItemAchievment(string itemname)
    {
        if (isInPlayer)
        {
            HandleCompleteTaskOnAddItem(itemname);

            var achievementTracker = FindObjectOfType<AchievementTracker>();
            achievementTracker.HandleItemAchievements(itemname);
        }
    }


    /// <summary>
    /// Returns null when no catalogue entry matches, so every inventory name needs a catalogue
    /// entry for space, consume and use calculations to work.
    /// </summary>
    private Item GetItemFromItemsCollection(string name)
    {
        foreach (Item item in itemsCollection.items)
        {
            if (item.name == name)
            {
                return item;
            }
        }
        return null;
    }



    /*
     * Utitlity for removing item from list
     */
    public void RemoveItemFromList(int index)
    {
        items.RemoveAt(index);
        UpdateRemainingSpace();
    }


}
