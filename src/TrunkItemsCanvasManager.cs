/*
 * Moves items between this trunk's TrunkItems list and the player's ItemManager inventory, by key
 * or by clicking grid toggles. HandleEnable builds one toggle grid per side in rows of
 * MAXITEMSPERROW and enables the Trunk input map; transfer, switch and close input only act half a
 * second later. Turning a toggle on records SelectedItem and wires the move buttons. A move runs a
 * frame later in HandleMoveToInventoryOrTrunk, which changes both lists and then brings the grids,
 * selection and free space back in line. HandleClose destroys the grids and disables input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.Localization;

/// <summary>
/// Expects a TrunkSoundManager and a MarkerHandler on this object and a TrunkOpener on it or a
/// child. HandleEnable fetches the sound manager and the opener, and HandleClose fetches the
/// MarkerHandler.
/// </summary>
public class TrunkItemsCanvasManager : MonoBehaviour
{
    /// <summary>
    /// Only a trunk with this set keeps its own UI references. Every other trunk copies them in
    /// HandleNonOriginal from the trunk carrying TrunkOriginalMarker, so all trunks drive the same
    /// canvas and buttons.
    /// </summary>
    public bool isOriginal;
    /// <summary>
    /// A value of zero is replaced in Start by this GameObject's instance ID; any other value is
    /// kept.
    /// </summary>
    public int SaveId;
    public bool isStatic;


    /// <summary>
    /// MaxSpaceInTrunk is a capacity in space units, not an item count: each unit of an item uses
    /// its SpaceRequired, so 200 holds for example 40 units of an item with space 5.
    /// </summary>
    [Header("Trunk Items")]
    public int MaxSpaceInTrunk = 200;
    /// <summary>
    /// Row width of a grid and the step of vertical navigation. Moving up or down shifts the
    /// selected index by this amount, which lands on the same column one row away.
    /// </summary>
    int MAXITEMSPERROW = 6;
    /// <summary>
    /// True while the trunk panel is the active side. It sets the direction of every key transfer
    /// and decides which selection index navigation changes.
    /// </summary>
    bool IsTrunkSelected = true;
    /// <summary>
    /// KeyPressDelayTime is written into KeyPressDelay by navigation and switching.
    /// TransferHoldKeyTimeout is the value the hold-progress timer is reset to.
    /// </summary>
    private float KeyPressDelayTime = 0.4f, TransferHoldKeyTimeout = 1f;

    [Header("Canvas Information")]
    public GameObject TrunkCanvas;

    [Header("InventoryPanels")]
    public GameObject TrunkPanel;
    public GameObject PlayerPanel;
    public GameObject ThreeTogglePanelPrefab;
    public GameObject TogglePrefab;
    public GameObject TrunkContentArea;
    public GameObject InventoryContentArea;
    public Button CloseButton;
    public GameObject TrunkOpener;
    public Button MoveOneToInventoryButton, MoveAllToInventoryButton;
    public Button MoveOneToTrunkButton, MoveAllToTrunkButton;
    public Image SpaceInTrunkImage, SPaceInInventoryImage;
    public Image TrunkBackgroundImage, InventoryBackgrounImage;
    public Text SpaceInTrunkText, SpaceInInventoryText;

    [Header("Trunk Item Information Panel")]
    public Text TrunkItemNameText;
    public Image TrunkItemImage;
    public Text TrunkItemQuantityText, TrunkItemStaminaText, TrunkItemHealthText, TrunkItemSpaceText;

    [Header("Player Item Information Panel")]
    public Text PlayerItemNameText;
    public Image PlayerItemImage;
    public Text PlayerItemQuantityText, PlayerItemStaminaText, PlayerItemHealthText, PlayerItemSpaceText;

    /// <summary>
    /// Trunk contents. LightItem is a reference type, so the toggle listeners and SelectedItem hold
    /// the very entries of this list and see their quantities change. An entry can reach zero
    /// during a move; UpdateToggleQuantityForTrunk then removes it.
    /// </summary>
    public List<LightItem> TrunkItems;

    /// <summary>
    /// Marks a trunk that hands out items without losing them. RemoveItems leaves its stock
    /// untouched, and key moves into it and switching to the inventory side are refused with the
    /// error sound. The tab image is hidden while it is open.
    /// </summary>
    public bool InfiniteItems;

    public GameObject TabImage;

    private bool isInContactWithPlayer;
    private PlayerController playerController;

    private ItemsCollection itemsCollection;
    /// <summary>
    /// Free space in units on each side, recomputed by BuildList and UpdateSpaces; every move check
    /// compares an item's space needs against these values.
    /// </summary>
    public int SpaceInTrunk, SpaceInInventory;

    /// <summary>
    /// Item of the last toggle turned on, set only in HandleToggleSelected. Key transfers act on
    /// it, whether that toggle was reached by key or by click.
    /// </summary>
    private LightItem SelectedItem;
    /// <summary>
    /// Toggle currently on. The next selection turns it off first, so at most one toggle across
    /// both grids stays on through this path.
    /// </summary>
    private Toggle SelectedToggle;
    /// <summary>
    /// Index into TrunkItemToggles and InventoryItemToggles of each side's remembered selection. It
    /// is kept across panel switches and clamped after a move shrinks a list.
    /// </summary>
    private int LastTrunkSelectedItem, LastInventorySelectedItem;
    /// <summary>
    /// Created anew in HandleEnable and filled by BuildThreeTogglePanel in layout order, so
    /// HandleEnable must run before navigation or ReBuildLists use them.
    /// </summary>
    private List<GameObject> TrunkItemToggles, InventoryItemToggles;


    /// <summary>
    /// True from half a second after HandleEnable until HandleClose. It gates the transfer, switch
    /// and close handlers and the forced close.
    /// </summary>
    private bool isActiveAndOpen;

    private float CurrentTransferHoldKeyTimeout, KeyPressDelay, TransferKeyDelay;
    private TrunkSoundManager trunkSoundManager;
    private PlayerInputActions playerInputActions;

    private void Awake()
    {
        // Each trunk owns its own input-action instance. Start subscribes to it once, but the
        // Trunk map is only enabled between HandleEnable and HandleClose.
        playerInputActions = new PlayerInputActions();
    }

    private void Start()
    {
        SpaceInTrunk = 0;
        // PlayerController and ItemsCollection are looked up here. BuildList and
        // GetItemFromItemsCollection read itemsCollection, so it must be set before the first
        // opening.
        playerController = FindObjectOfType<PlayerController>();
        itemsCollection = FindObjectOfType<ItemsCollection>();
        IsTrunkSelected = true;
        CurrentTransferHoldKeyTimeout = TransferHoldKeyTimeout;

        // Runs first so that a non-original trunk has its UI references before anything uses them.
        HandleNonOriginal();
        HandleNewSave();

        // Handlers are attached once here and detached in OnDestroy; they fire only while the
        // Trunk map is enabled.
        canPerformSelect = true;
        playerInputActions.Trunk.Close.performed += Close_performed;
        playerInputActions.Trunk.TransferOne.performed += TransferOne_performed;
        playerInputActions.Trunk.TransferAll.performed += TransferAll_performed;
        playerInputActions.Trunk.Switch.performed += Switch_performed;
        playerInputActions.Trunk.Select.performed += Select_performed;
    }
    #region Events
    /// <summary>
    /// Sets only the all flag for the length of one TransferPerformedSomething call, so that call
    /// takes the move-all branch. The flag is cleared again right after.
    /// </summary>
    private void TransferAll_performed(InputAction.CallbackContext obj)
    {
        if (isActiveAndOpen)
        {
            hasStartedTransferOne = false;
            hasStartedTransferAll = true;
            TransferPerformedSomething();
            hasStartedTransferAll = false;
        }
    }

    /// <summary>
    /// Same pattern as TransferAll_performed, but it routes the call into the single-unit branch.
    /// </summary>
    private void TransferOne_performed(InputAction.CallbackContext obj)
    {
        if (isActiveAndOpen)
        {
            hasStartedTransferAll = false;
            hasStartedTransferOne = true;
            TransferPerformedSomething();
            hasStartedTransferOne = false;
        }
    }

    /// <summary>
    /// Checks isActiveAndEnabled rather than isActiveAndOpen, so navigation already works in the
    /// first half second after opening. The flag and the coroutine limit it to one step per 0.1
    /// seconds.
    /// </summary>
    private void Select_performed(InputAction.CallbackContext obj)
    {
        if (this.isActiveAndEnabled && canPerformSelect)
        {
            Vector2 input = obj.ReadValue<Vector2>();
            HandleMove(input.y, input.x);
            canPerformSelect = false;
            StartCoroutine(ResetCanPerformSelect());
        }
    }
    /// <summary>
    /// Fills the trunk-side info panel. The name is localized from the ItemsCollection table, keyed
    /// by the item name. The quantity and space-required lines are always shown. Stamina and health
    /// gains appear only for edible items and are hidden otherwise. Space, edibility and sprite
    /// come from the ItemsCollection entry with the same name.
    /// </summary>
    void UpdateTrunkItemInfo(LightItem lightItem)
    {
        string name = new LocalizedString("ItemsCollection", lightItem.name).GetLocalizedString();
        TrunkItemNameText.text = name;

        LocalizedString quanAvailLString = new LocalizedString("MainCityUI", "quantityAvailableMessage");
        quanAvailLString.Arguments = new[]
    {
           new Dictionary<string, string>
           {
               {"quantity", lightItem.quantity.ToString()},
           }
        };
        TrunkItemQuantityText.text = quanAvailLString.GetLocalizedString();

        Item itemfromItemsCollection = GetItemFromItemsCollection(lightItem.name);
        bool isEdible = itemfromItemsCollection.isEdible;

        TrunkItemSpaceText.gameObject.SetActive(true);

        LocalizedString spacereqLstring = new LocalizedString("MainCityUI", "space_required");
        spacereqLstring.Arguments = new[]
        {
           new Dictionary<string, string>
           {
               {"space",itemfromItemsCollection.SpaceRequired.ToString()},
           }
        };
        TrunkItemSpaceText.text = spacereqLstring.GetLocalizedString();

        if (isEdible)
        {
            TrunkItemStaminaText.gameObject.SetActive(true);
            TrunkItemHealthText.gameObject.SetActive(true);

            LocalizedString staminaGainedLstring = new LocalizedString("MainCityUI", "staminaInventoryText");
            staminaGainedLstring.Arguments = new[]
            {
           new Dictionary<string, string>
           {
               {"stamina",itemfromItemsCollection.StaminaGainedAfterEating.ToString()},
           }
            };
            TrunkItemStaminaText.text = staminaGainedLstring.GetLocalizedString();

            LocalizedString healthGainedLstring = new LocalizedString("MainCityUI", "healthInventoryText");
            healthGainedLstring.Arguments = new[]
            {
           new Dictionary<string, string>
           {
               {"health",itemfromItemsCollection.HealthGainedAfterEating.ToString()},
           }
            };
            TrunkItemHealthText.text = healthGainedLstring.GetLocalizedString();
        }
        else
        {
            TrunkItemStaminaText.gameObject.SetActive(false);
            TrunkItemHealthText.gameObject.SetActive(false);
        }


        TrunkItemImage.sprite = itemfromItemsCollection.sprite;
    }

    /// <summary>
    /// Mirror of UpdateTrunkItemInfo that writes to the player-side texts and image.
    /// </summary>
    void UpdatePlayerItemInfo(LightItem lightItem)
    {
        string name = new LocalizedString("ItemsCollection", lightItem.name).GetLocalizedString();
        PlayerItemNameText.text = name;


        LocalizedString quanAvailLString = new LocalizedString("MainCityUI", "quantityAvailableMessage");
        quanAvailLString.Arguments = new[]
        {
           new Dictionary<string, string>
           {
               {"quantity", lightItem.quantity.ToString()},
           }
        };
        PlayerItemQuantityText.text = quanAvailLString.GetLocalizedString();

        Item itemfromItemsCollection = GetItemFromItemsCollection(lightItem.name);
        bool isEdible = itemfromItemsCollection.isEdible;

        PlayerItemSpaceText.gameObject.SetActive(true);

        LocalizedString spacereqLstring = new LocalizedString("MainCityUI", "space_required");
        spacereqLstring.Arguments = new[]
       {
           new Dictionary<string, string>
           {
               {"space",itemfromItemsCollection.SpaceRequired.ToString()},
           }
        };
        PlayerItemSpaceText.text = spacereqLstring.GetLocalizedString();

        if (isEdible)
        {
            PlayerItemStaminaText.gameObject.SetActive(true);
            PlayerItemHealthText.gameObject.SetActive(true);

            LocalizedString staminaGainedLstring = new LocalizedString("MainCityUI", "staminaInventoryText");
            staminaGainedLstring.Arguments = new[]
            {
           new Dictionary<string, string>
           {
               {"stamina",itemfromItemsCollection.StaminaGainedAfterEating.ToString()},
           }
            };
            PlayerItemStaminaText.text = staminaGainedLstring.GetLocalizedString();

            LocalizedString healthGainedLstring = new LocalizedString("MainCityUI", "healthInventoryText");
            healthGainedLstring.Arguments = new[]
            {
           new Dictionary<string, string>
           {
               {"health",itemfromItemsCollection.HealthGainedAfterEating.ToString()},
           }
            };
            PlayerItemHealthText.text = healthGainedLstring.GetLocalizedString();
        }
        else
        {
            PlayerItemStaminaText.gameObject.SetActive(false);
            PlayerItemHealthText.gameObject.SetActive(false);
        }


        PlayerItemImage.sprite = itemfromItemsCollection.sprite;
    }

    /// <summary>
    /// Cleared after each handled select and set again by ResetCanPerformSelect 0.1 seconds later.
    /// </summary>
    private bool canPerformSelect;
    private IEnumerator ResetCanPerformSelect()
    {
        yield return new WaitForSeconds(0.1f);
        this.canPerformSelect = true;
    }

    /// <summary>
    /// On an InfiniteItems trunk only the trunk side can be used, so switching plays the error
    /// sound. Otherwise the side flips and only the matching panel is shown. HandleSelectedList
    /// then reselects that side's remembered toggle so SelectedItem and the move buttons follow.
    /// </summary>
    private void Switch_performed(InputAction.CallbackContext obj)
    {
        if (isActiveAndOpen)
        {
            if (InfiniteItems)
            {
                trunkSoundManager.PlayErrorSound();
                return;
            }
            else
            {
                IsTrunkSelected = !IsTrunkSelected;

                if (IsTrunkSelected)
                {
                    TrunkPanel.SetActive(true);
                    PlayerPanel.SetActive(false);
                }
                else
                {
                    TrunkPanel.SetActive(false);
                    PlayerPanel.SetActive(true);
                }

                KeyPressDelay = KeyPressDelayTime;
                HandleSelectedList();
            }
        }
    }

    /// <summary>
    /// Clears the all flag, restores both hold timers to TransferHoldKeyTimeout and empties the
    /// progress bars of both move-all buttons.
    /// </summary>
    private void TransferAll_canceled(InputAction.CallbackContext obj)
    {
        if (isActiveAndOpen)
        {
            hasStartedTransferAll = false;
            CurrentTransferHoldKeyTimeout = TransferHoldKeyTimeout;
            TransferKeyDelay = TransferHoldKeyTimeout;
            MoveAllToInventoryButton.gameObject.GetComponentInChildren<KeyProgressManager>().SetProgress(0f);
            MoveAllToTrunkButton.gameObject.GetComponentInChildren<KeyProgressManager>().SetProgress(0f);
        }
    }

    private void TransferAll_started(InputAction.CallbackContext obj)
    {
        if (isActiveAndOpen)
        {
            hasStartedTransferAll = true;
        }
    }

    /// <summary>
    /// Clears the single flag, restores the hold timer and empties the progress bars of both
    /// move-one buttons.
    /// </summary>
    private void TransferOne_canceled(InputAction.CallbackContext obj)
    {
        if (isActiveAndOpen)
        {
            hasStartedTransferOne = false;
            CurrentTransferHoldKeyTimeout = TransferHoldKeyTimeout;
            MoveOneToInventoryButton.gameObject.GetComponentInChildren<KeyProgressManager>().SetProgress(0f);
            MoveOneToTrunkButton.gameObject.GetComponentInChildren<KeyProgressManager>().SetProgress(0f);
        }
    }

    private void TransferOne_started(InputAction.CallbackContext obj)
    {
        if (isActiveAndOpen)
        {
            hasStartedTransferOne = true;
        }
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        if (isActiveAndOpen)
        {
            HandleClose();
        }
    }

    /// <summary>
    /// Mode flags read by TransferPerformedSomething. The performed handlers set one of them and
    /// clear both around each call.
    /// </summary>
    private bool hasStartedTransferOne;
    private bool hasStartedTransferAll;

    /// <summary>
    /// Runs one key transfer on SelectedItem in the direction given by IsTrunkSelected. When the
    /// source list has entries, the destination's free space is checked first; a shortfall plays
    /// the error sound and returns. Otherwise HandleMoveToInventoryOrTrunk is started, and it moves
    /// the items a frame later.
    /// </summary>
    private void TransferPerformedSomething()
    {
        if (isActiveAndOpen)
        {
            try
            {
                if (hasStartedTransferOne)
                {
                    if (IsTrunkSelected)
                    {
                        // With an empty trunk the space check is skipped; the coroutine checks the
                        // count again before moving anything.
                        if (TrunkItems.Count > 0)
                        {
                            var item = GetItemFromItemsCollection(SelectedItem.name);
                            // The space check and the move below both take SelectedItem, the item
                            // of the last toggle selected, by key or by click.
                            if (SpaceInInventory - item.SpaceRequired > -1)
                            {
                                // Progress is TransferHoldKeyTimeout minus the ratio of the
                                // current timer to it. Both hold 1 here, giving 1 - 1/1 = 0.
                                MoveOneToInventoryButton.gameObject.GetComponentInChildren<KeyProgressManager>().SetProgress((TransferHoldKeyTimeout - (CurrentTransferHoldKeyTimeout / TransferHoldKeyTimeout)));
                            }
                            else
                            {
                                trunkSoundManager.PlayErrorSound();
                                return;
                            }
                        }
                    }
                    //Transfer to trunk
                    else
                    {
                        if (playerController.GetComponent<ItemManager>().items.Count > 0)
                        {
                            var item = GetItemFromItemsCollection(SelectedItem.name);
                            // An InfiniteItems trunk refuses incoming items whatever its space.
                            // Example: with 12 free, an item of space 5 passes (7 > -1); with 4
                            // free it fails (-1).
                            if ((SpaceInTrunk - item.SpaceRequired) > -1 && !InfiniteItems)
                            {
                                MoveOneToTrunkButton.gameObject.GetComponentInChildren<KeyProgressManager>().SetProgress((TransferHoldKeyTimeout - (CurrentTransferHoldKeyTimeout / TransferHoldKeyTimeout)));
                            }
                            else
                            {
                                trunkSoundManager.PlayErrorSound();
                                return;
                            }
                        }
                    }
                    // Both branches pick SelectedItem. The fresh LightItem remains only when the
                    // inventory side has no remembered index (-1).
                    var itemToMove = new LightItem();
                    if (IsTrunkSelected)
                    {
                        itemToMove = SelectedItem;
                    }
                    else if (LastInventorySelectedItem != -1)
                    {
                        itemToMove = SelectedItem;
                    }
                    // The move runs next frame. The transfer sound plays now, whether or not the
                    // coroutine finds anything to move.
                    StartCoroutine(HandleMoveToInventoryOrTrunk(IsTrunkSelected, itemToMove, false));
                    trunkSoundManager.PlayTransferSound();
                    // includeInactive true reaches the KeyProgressManager of the button hidden on
                    // the other side, so both bars are reset.
                    MoveOneToInventoryButton.gameObject.GetComponentInChildren<KeyProgressManager>(true).SetProgress(0f);
                    MoveOneToTrunkButton.gameObject.GetComponentInChildren<KeyProgressManager>(true).SetProgress(0f);
                }
                if (hasStartedTransferAll)
                {
                    if (IsTrunkSelected)
                    {
                        if (TrunkItems.Count > 0)
                        {
                            var item = GetItemFromItemsCollection(SelectedItem.name);
                            // All units must fit at once. With 10 free and space 3, a stack of 3
                            // passes (10 - 9 = 1), but a stack of 4 fails (10 - 12 = -2).
                            if (SpaceInInventory - (item.SpaceRequired * SelectedItem.quantity) > -1)
                            {
                                MoveAllToInventoryButton.gameObject.GetComponentInChildren<KeyProgressManager>().SetProgress((TransferHoldKeyTimeout - (CurrentTransferHoldKeyTimeout / TransferHoldKeyTimeout)));
                            }
                            else
                            {
                                trunkSoundManager.PlayErrorSound();
                                return;
                            }
                        }
                    }
                    //Transfer to trunk
                    else
                    {
                        if (playerController.GetComponent<ItemManager>().items.Count > 0)
                        {
                            var item = GetItemFromItemsCollection(SelectedItem.name);
                            if (SpaceInTrunk - (item.SpaceRequired * SelectedItem.quantity) > -1 && !InfiniteItems)
                            {
                                MoveAllToTrunkButton.gameObject.GetComponentInChildren<KeyProgressManager>().SetProgress((TransferHoldKeyTimeout - (CurrentTransferHoldKeyTimeout / TransferHoldKeyTimeout)));
                            }
                            else
                            {
                                trunkSoundManager.PlayErrorSound();
                                return;
                            }
                        }
                    }
                    var itemToMove = new LightItem();
                    // hasItems turns false only when moving to the trunk from an empty inventory;
                    // the move and the sound are then skipped.
                    bool hasItems = true;
                    if (IsTrunkSelected)
                    {
                        itemToMove = SelectedItem;
                    }
                    else if (playerController.GetComponent<ItemManager>().items.Count > 0)
                    {
                        itemToMove = SelectedItem;
                    }
                    else
                    {
                        hasItems = false;
                    }
                    if (hasItems)
                    {
                        StartCoroutine(HandleMoveToInventoryOrTrunk(IsTrunkSelected, itemToMove, true));
                        trunkSoundManager.PlayTransferSound();
                    }
                    MoveAllToInventoryButton.gameObject.GetComponentInChildren<KeyProgressManager>(true).SetProgress(0f);
                    MoveAllToTrunkButton.gameObject.GetComponentInChildren<KeyProgressManager>(true).SetProgress(0f);
                }
                // Runs before the coroutine's move, so it shows the pre-move values.
                // HandleMoveToInventoryOrTrunk calls it again once the move is done.
                UpdateSpaces();
            }
            catch (System.Exception e)
            {
                // Any exception in the transfer is caught here and logged with both selection
                // indices and the inventory size; it is not rethrown.
                Debug.Log("Privevio Error: Fix this later on." + LastTrunkSelectedItem + " | " + LastInventorySelectedItem + " | " + playerController.GetComponent<ItemManager>().items.Count);
                Debug.Log(e);
            }

        }
    }
    /// <summary>
    /// Gives a trunk without a save identity one: a SaveId of 0 becomes this GameObject's instance
    /// ID.
    /// </summary>
    private void HandleNewSave()
    {
        if (SaveId == 0)
        {
            SaveId = base.gameObject.GetInstanceID();
        }
    }
    /// <summary>
    /// Copies every panel, prefab, button, image and text reference from the trunk carrying
    /// TrunkOriginalMarker. TrunkOpener, TrunkItems and the flags stay this trunk's own.
    /// </summary>
    private void HandleNonOriginal()
    {
        if (!isOriginal)
        {
            var OriginalTrunk = FindObjectOfType<TrunkOriginalMarker>().GetComponent<TrunkItemsCanvasManager>();

            this.TrunkCanvas = OriginalTrunk.TrunkCanvas;
            this.TrunkPanel = OriginalTrunk.TrunkPanel;
            this.PlayerPanel = OriginalTrunk.PlayerPanel;
            this.ThreeTogglePanelPrefab = OriginalTrunk.ThreeTogglePanelPrefab;
            this.TogglePrefab = OriginalTrunk.TogglePrefab;
            this.TrunkContentArea = OriginalTrunk.TrunkContentArea;
            this.InventoryContentArea = OriginalTrunk.InventoryContentArea;
            this.CloseButton = OriginalTrunk.CloseButton;
            this.MoveOneToInventoryButton = OriginalTrunk.MoveOneToInventoryButton;
            this.MoveAllToInventoryButton = OriginalTrunk.MoveAllToInventoryButton;
            this.MoveOneToTrunkButton = OriginalTrunk.MoveOneToTrunkButton;
            this.MoveAllToTrunkButton = OriginalTrunk.MoveAllToTrunkButton;
            this.SpaceInTrunkImage = OriginalTrunk.SpaceInTrunkImage;
            this.SPaceInInventoryImage = OriginalTrunk.SPaceInInventoryImage;
            this.TrunkBackgroundImage = OriginalTrunk.TrunkBackgroundImage;
            this.InventoryBackgrounImage = OriginalTrunk.InventoryBackgrounImage;
            this.SpaceInTrunkText = OriginalTrunk.SpaceInTrunkText;
            this.SpaceInInventoryText = OriginalTrunk.SpaceInInventoryText;
            this.TabImage = OriginalTrunk.TabImage;

            this.TrunkItemNameText = OriginalTrunk.TrunkItemNameText;
            this.TrunkItemImage = OriginalTrunk.TrunkItemImage;
            this.TrunkItemQuantityText = OriginalTrunk.TrunkItemQuantityText;
            this.TrunkItemStaminaText = OriginalTrunk.TrunkItemStaminaText;
            this.TrunkItemHealthText = OriginalTrunk.TrunkItemHealthText;
            this.TrunkItemSpaceText = OriginalTrunk.TrunkItemSpaceText;

            this.PlayerItemNameText = OriginalTrunk.PlayerItemNameText;
            this.PlayerItemImage = OriginalTrunk.PlayerItemImage;
            this.PlayerItemQuantityText = OriginalTrunk.PlayerItemQuantityText;
            this.PlayerItemStaminaText = OriginalTrunk.PlayerItemStaminaText;
            this.PlayerItemHealthText = OriginalTrunk.PlayerItemHealthText;
            this.PlayerItemSpaceText = OriginalTrunk.PlayerItemSpaceText;

        }
    }

    /// <summary>
    /// An axis counts only beyond 0.9 either way. Up subtracts a row, down adds one, and right and
    /// left step by one. Both axes are handled in the same call. The selection changes only when
    /// the clamped index differs, so pressing against an edge plays no select sound.
    /// </summary>
    void HandleMove(float vertical, float horizontal)
    {
        if (vertical > 0.9f || vertical < -0.9f)
        {
            KeyPressDelay = KeyPressDelayTime;

            if (vertical > 0.9f)
            {
                var n = NewToggleSelecteditemIndex(-MAXITEMSPERROW);

                if (IsTrunkSelected)
                {
                    if (n != LastTrunkSelectedItem)
                    {
                        UpdateToggleSelectedItem(n);
                    }
                }
                else
                {
                    if (n != LastInventorySelectedItem)
                    {
                        UpdateToggleSelectedItem(n);
                    }
                }

            }
            else if (vertical < -0.9f)
            {

                var n = NewToggleSelecteditemIndex(MAXITEMSPERROW);
                if (IsTrunkSelected)
                {
                    if (n != LastTrunkSelectedItem)
                    {
                        UpdateToggleSelectedItem(n);
                    }
                }
                else
                {
                    if (n != LastInventorySelectedItem)
                    {
                        UpdateToggleSelectedItem(n);
                    }
                }
            }

        }
        if (horizontal > 0.9f || horizontal < -0.9f)
        {
            KeyPressDelay = KeyPressDelayTime;
            if (horizontal > 0.9f)
            {
                var n = NewToggleSelecteditemIndex(1);
                if (IsTrunkSelected)
                {
                    if (n != LastTrunkSelectedItem)
                    {
                        UpdateToggleSelectedItem(n);
                    }
                }
                else
                {
                    if (n != LastInventorySelectedItem)
                    {
                        UpdateToggleSelectedItem(n);
                    }
                }
            }
            else if (horizontal < -0.9f)
            {
                var n = NewToggleSelecteditemIndex(-1);
                if (IsTrunkSelected)
                {
                    if (n != LastTrunkSelectedItem)
                    {
                        UpdateToggleSelectedItem(n);
                    }
                }
                else
                {
                    if (n != LastInventorySelectedItem)
                    {
                        UpdateToggleSelectedItem(n);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Offsets the active side's remembered index and clamps it to that side's toggle list. Example
    /// with 10 toggles: from 3, up gives -3, clamped to 0, and down gives 9; from 8, down gives 14,
    /// clamped to 9.
    /// </summary>
    int NewToggleSelecteditemIndex(int increment)
    {
        var n = 0;
        if (IsTrunkSelected)
        {
            n = LastTrunkSelectedItem;
            n += increment;
            n = Mathf.Clamp(n, 0, TrunkItemToggles.Count - 1);
        }
        else
        {
            n = LastInventorySelectedItem;
            n += increment;
            n = Mathf.Clamp(n, 0, InventoryItemToggles.Count - 1);
        }
        return n;
    }
    /// <summary>
    /// Moves the highlight from the remembered toggle to toggle n. The old toggle is turned off and
    /// scaled to 1; the new one is turned on and scaled to 1.5. Turning a toggle on fires its
    /// onValueChanged listener, so HandleToggleSelected runs within this call and sets SelectedItem
    /// and the move buttons. The info panels are then filled from the list entry at n.
    /// </summary>
    void UpdateToggleSelectedItem(int n)
    {

        trunkSoundManager.PlaySelectSound();

        if (IsTrunkSelected)
        {
            MoveOneToTrunkButton.gameObject.SetActive(false);
            MoveAllToTrunkButton.gameObject.SetActive(false);
            MoveOneToInventoryButton.gameObject.SetActive(true);
            MoveAllToInventoryButton.gameObject.SetActive(true);


            if (TrunkItemToggles.Count > 0 && n >= 0)
            {

                TrunkItemToggles[LastTrunkSelectedItem].GetComponent<Toggle>().isOn = false;
                TrunkItemToggles[LastTrunkSelectedItem].transform.localScale = new Vector3(1f, 1f, 1f);

                TrunkItemToggles[n].GetComponent<Toggle>().isOn = true;
                TrunkItemToggles[n].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

                LastTrunkSelectedItem = n;

                // Reads TrunkItems at the toggle index. Toggles are built in list order, only for
                // entries with a quantity above zero.
                UpdateTrunkItemInfo(TrunkItems[n]);

                Sprite ItemSprite = TrunkItemToggles[n].GetComponentInChildren<ItemImageManager>().GetComponent<Image>().sprite;

                StartCoroutine(UpdateTrunkItemInfo(TrunkItems[n].name, "x" + TrunkItems[n].quantity, ItemSprite, IsTrunkSelected));
            }
        }
        else
        {
            MoveOneToInventoryButton.gameObject.SetActive(false);
            MoveAllToInventoryButton.gameObject.SetActive(false);
            MoveOneToTrunkButton.gameObject.SetActive(true);
            MoveAllToTrunkButton.gameObject.SetActive(true);
            if (n >= 0)
            {
                // The remembered index is clamped first because a move may have shrunk the
                // inventory grid since the index was stored.
                LastInventorySelectedItem = Mathf.Clamp(LastInventorySelectedItem, 0, InventoryItemToggles.Count - 1);

                InventoryItemToggles[LastInventorySelectedItem].GetComponent<Toggle>().isOn = false;
                InventoryItemToggles[LastInventorySelectedItem].transform.localScale = new Vector3(1f, 1f, 1f);

                InventoryItemToggles[n].GetComponent<Toggle>().isOn = true;
                InventoryItemToggles[n].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

                LastInventorySelectedItem = n;

                var itemManager = playerController.GetComponent<ItemManager>();

                UpdatePlayerItemInfo(itemManager.items[n]);

                Sprite ItemSprite = InventoryItemToggles[n].GetComponentInChildren<ItemImageManager>().GetComponent<Image>().sprite;

                StartCoroutine(UpdateTrunkItemInfo(itemManager.items[n].name, "x" + itemManager.items[n].quantity, ItemSprite, IsTrunkSelected));
            }
        }
    }

    /// <summary>
    /// A separate coroutine despite the shared name. One frame later it passes the name, quantity
    /// label and sprite to a TrunkItemInfoPanelManager, if one exists, and otherwise does nothing.
    /// </summary>
    IEnumerator UpdateTrunkItemInfo(string ItemName, string ItemQuantity, Sprite ItemSprite, bool IsTrunkSelected)
    {
        yield return null;

        FindObjectOfType<TrunkItemInfoPanelManager>()?.UpdateItemInfoPanel(ItemName, ItemQuantity, ItemSprite, IsTrunkSelected);
    }

    /// <summary>
    /// Reasserts the remembered toggle of the active side after a switch or a move.
    /// UpdateToggleSelectedItem with the same index turns that toggle off and on again. That
    /// refires HandleToggleSelected and refreshes SelectedItem and the move buttons from the
    /// current lists. The other side's toggle is turned off. Errors are logged and swallowed.
    /// </summary>
    void HandleSelectedList()
    {
        try
        {
            if (IsTrunkSelected)
            {
                if (TrunkItemToggles.Count > 0)
                {
                    TrunkItemToggles[LastTrunkSelectedItem].GetComponent<Toggle>().isOn = true;
                    UpdateToggleSelectedItem(LastTrunkSelectedItem);
                }

                if (InventoryItemToggles.Count > 0)
                {
                    if (LastInventorySelectedItem > 0)
                    {
                        InventoryItemToggles[LastInventorySelectedItem].GetComponent<Toggle>().isOn = false;
                    }
                }
            }
            else
            {
                if (TrunkItemToggles.Count > 0)
                {
                    TrunkItemToggles[LastTrunkSelectedItem].GetComponent<Toggle>().isOn = false;
                }

                if (InventoryItemToggles.Count > 0)
                {
                    InventoryItemToggles[LastInventorySelectedItem].GetComponent<Toggle>().isOn = true;
                    UpdateToggleSelectedItem(LastInventorySelectedItem);
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("Privevio;s Error : " + e);
        }



    }
    #endregion
    /// <summary>
    /// Opens this trunk's screen. The inventory grid is built before the trunk grid because
    /// building the trunk turns on its first toggle, and that toggle's handler compares item space
    /// against SpaceInInventory. Selection indices restart at 0, and the trunk side is active.
    /// </summary>
    public void HandleEnable()
    {
        // TrunkOpener is fetched from this object or its children on every opening; HandleClose
        // deactivates that object.
        TrunkOpener = GetComponentInChildren<TrunkOpener>().gameObject;
        trunkSoundManager = GetComponent<TrunkSoundManager>();
        trunkSoundManager.PlayOpenSound();

        // Both free spaces restart at 0 and are set again by BuildList.
        SpaceInInventory = 0;
        SpaceInTrunk = 0;
        playerController = FindObjectOfType<PlayerController>();
        var playerItems = playerController.GetComponent<ItemManager>();

        TrunkCanvas.SetActive(true);
        TrunkPanel.SetActive(true);

        TrunkItemToggles = new List<GameObject>();
        InventoryItemToggles = new List<GameObject>();

        IsTrunkSelected = true;

        if (InfiniteItems)
        {
            TabImage.SetActive(false);
        }
        else
        {
            TabImage.SetActive(true);
        }
        BuildList(playerItems.items, InventoryContentArea, false);
        BuildList(TrunkItems, TrunkContentArea, true);

        // On Switch the close button is rewired to this trunk's HandleClose. RemoveAllListeners
        // drops a listener left by another trunk that shares the same button.
        if (PlatformManager.Platform == PlatformManager.Platforms.Switch)
        {
            CloseButton.onClick.RemoveAllListeners();
            CloseButton.onClick.AddListener(delegate { HandleClose(); });
        }
        playerController.HandleDialogShowing();

        playerInputActions.Trunk.Enable();

        LastTrunkSelectedItem = 0;
        LastInventorySelectedItem = 0;

        UpdateSpaces();
        StartCoroutine(SetActiveToTrue());
        // When the trunk has entries, its remembered toggle is reselected and the external info
        // panel is filled with the first entry.
        if (TrunkItems.Count > 0)
        {
            HandleSelectedList();
            Sprite ItemSprite = TrunkItemToggles[0].GetComponentInChildren<ItemImageManager>().GetComponent<Image>().sprite;

            StartCoroutine(UpdateTrunkItemInfo(TrunkItems[0].name, "x" + TrunkItems[0].quantity, ItemSprite, IsTrunkSelected));
        }
    }
    /// <summary>
    /// The forced-close subscription is made here and removed in HandleClose. A forced close that
    /// arrives after the screen is shut is also ignored through isActiveAndOpen.
    /// </summary>
    IEnumerator SetActiveToTrue()
    {
        yield return new WaitForSeconds(0.5f);
        isActiveAndOpen = true;
        CustomerSpawner.forceCloseAfterWork += CustomerSpawner_forceCloseAfterWork;
    }

    private void CustomerSpawner_forceCloseAfterWork()
    {
        if (isActiveAndOpen)
        {
            HandleClose();
        }
    }

    /// <summary>
    /// Reverse of HandleEnable. It hides the screen, destroys both grids' toggles, deactivates the
    /// TrunkOpener object and disables the Trunk map. Control goes back to the player after 0.3
    /// seconds. It also sets the MarkerHandler flag needsExtraction.
    /// </summary>
    public void HandleClose()
    {
        GetComponent<MarkerHandler>().needsExtraction = true;
        TrunkCanvas.SetActive(false);
        TrunkPanel.SetActive(false);
        PlayerPanel.SetActive(false);

        ClearPanelsFromContentArea(TrunkContentArea);
        ClearPanelsFromContentArea(InventoryContentArea);
        TrunkOpener.SetActive(false);

        playerInputActions.Trunk.Disable();
        StartCoroutine(GiveControlBackToPlayer());
        isActiveAndOpen = false;
        CustomerSpawner.forceCloseAfterWork -= CustomerSpawner_forceCloseAfterWork;
    }

    IEnumerator GiveControlBackToPlayer()
    {
        yield return new WaitForSeconds(0.3f);
        playerController.HandleDialogHiding();
    }

    /// <summary>
    /// Rebuilds both grids from the current lists without touching the selection indices. The
    /// toggle lists must already exist, so HandleEnable has to have run first.
    /// </summary>
    public void ReBuildLists()
    {
        SpaceInInventory = 0;
        SpaceInTrunk = 0;
        var playerItems = playerController.GetComponent<ItemManager>();

        ClearPanelsFromContentArea(TrunkContentArea);
        ClearPanelsFromContentArea(InventoryContentArea);
        TrunkItemToggles.Clear();
        InventoryItemToggles.Clear();


        BuildList(playerItems.items, InventoryContentArea, false);
        BuildList(TrunkItems, TrunkContentArea, true);
    }
    /// <summary>
    /// Detaches the five handlers attached in Start.
    /// </summary>
    private void OnDestroy()
    {
        playerInputActions.Trunk.Close.performed -= Close_performed;
        playerInputActions.Trunk.Switch.performed -= Switch_performed;
        playerInputActions.Trunk.Select.performed -= Select_performed;
        playerInputActions.Trunk.TransferOne.performed -= TransferOne_performed;
        playerInputActions.Trunk.TransferAll.performed -= TransferAll_performed;
    }
    //Panel Building Related Methods
    public void ClearPanelsFromContentArea(GameObject panelGameObject)
    {
        // Destroy takes effect at the end of the frame, so the child count and indices stay valid
        // during the loop. The destroyed toggles stay under the content area until then.
        int iMax = panelGameObject.transform.childCount;
        for (int i = 0; i < iMax; ++i)
        {
            Destroy(panelGameObject.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Lays out the items with a positive quantity in rows of MAXITEMSPERROW toggles and sets that
    /// side's free space. ToggleCounter runs from 1 to 6 within a row, and a row is emitted when it
    /// fills or at the last list item. Example: 8 positive items give a row of 6 and a row of 2.
    /// Items [a(2), b(0)] emit the row [a] when the zero-quantity last item is reached.
    /// </summary>
    void BuildList(List<LightItem> items, GameObject ContentArea, bool isTrunk)
    {
        List<LightItem> ThreeToggleList = new List<LightItem>();
        int ToggleCounter = 1, itemNumber = 0, SpaceCounter = 0;

        foreach (var item in items)
        {
            itemNumber++;
            //only runs when items have a quantity greater than zero;
            if (item.quantity > 0)
            {
                foreach (var it in itemsCollection.items)
                {
                    if (it.name == item.name)
                    {
                        if (it.sprite != null)
                        {
                            // Space counts only for items found in ItemsCollection that have a
                            // sprite. Example: 4 units of space 5 add 20.
                            SpaceCounter += (item.quantity * it.SpaceRequired);
                        }
                        else
                        {
                            Debug.Log("Privevio's Error : Item " + it.name + " does not have a sprite.");
                        }

                    }
                }

                if (ToggleCounter == 1)
                {
                    // ToggleCounter is 1 only at the start of a row, so each row starts from an
                    // empty pending list.
                    ThreeToggleList.Clear();
                }
                ThreeToggleList.Add(item);

                if (ToggleCounter == MAXITEMSPERROW || items.Count == itemNumber)
                {
                    BuildThreeTogglePanel(ThreeToggleList, ContentArea, isTrunk);
                    // Reset to 0 so the increment below makes it 1 for the next row.
                    ToggleCounter = 0;
                }
                ToggleCounter++;
            }
            else if (items.Count == itemNumber && ToggleCounter > 1)
            {
                BuildThreeTogglePanel(ThreeToggleList, ContentArea, isTrunk);
                ToggleCounter = 0;
            }
        }


        if (isTrunk)
        {
            // Example: MaxSpaceInTrunk 200 with 50 used gives 150 free, a fill of 0.75 and the
            // text 150 / 200.
            SpaceInTrunk = MaxSpaceInTrunk - SpaceCounter;
            // An InfiniteItems trunk is reported here as entirely free.
            if (InfiniteItems)
            {
                SpaceInTrunkImage.fillAmount = 1;
                SpaceInTrunk = MaxSpaceInTrunk;
                SpaceInTrunkText.text = MaxSpaceInTrunk.ToString() + " / " + MaxSpaceInTrunk;
            }
            else
            {
                SpaceInTrunkImage.fillAmount = (float)SpaceInTrunk / (MaxSpaceInTrunk);
                SpaceInTrunkText.text = SpaceInTrunk.ToString() + " / " + MaxSpaceInTrunk.ToString();
            }

            if (items.Count > 0)
            {
                // Turning the first trunk toggle on fires HandleToggleSelected, so SelectedItem
                // starts as that trunk item.
                TrunkItemToggles[0].GetComponent<Toggle>().isOn = true;
            }
        }
        else
        {
            var playerItems = playerController.GetComponent<ItemManager>();

            // Inventory capacity comes from ItemManager.TotalSpace rather than from a field of
            // this class.
            SpaceInInventory = playerItems.TotalSpace - SpaceCounter;
            SPaceInInventoryImage.fillAmount = (float)SpaceInInventory / (playerItems.TotalSpace);
            SpaceInInventoryText.text = SpaceInInventory.ToString() + " / " + playerItems.TotalSpace.ToString();
        }
    }

    /// <summary>
    /// Instantiates one row panel and adds a toggle per item. Each toggle is shifted right by 100
    /// times its one-based position (100, 200 and so on), added to its world position. Each toggle
    /// gets the collection sprite and its quantity label and is appended to its side's toggle list,
    /// so list index follows layout order across rows.
    /// </summary>
    void BuildThreeTogglePanel(List<LightItem> ThreeToggleList, GameObject ContentArea, bool isTrunk)
    {
        var newThreeTogglePanel = Instantiate(ThreeTogglePanelPrefab);
        // false keeps the prefab's local layout values instead of preserving its world position
        // under the new parent.
        newThreeTogglePanel.transform.SetParent(ContentArea.transform, false);

        int p = 0, toggleDisplace = 100;
        foreach (var t in ThreeToggleList)
        {
            var ToggleGameObject = BuildToggle(t, isTrunk);
            ToggleGameObject.transform.SetParent(newThreeTogglePanel.transform, false);
            ToggleGameObject.transform.position += new Vector3(toggleDisplace + (p * toggleDisplace), 0, 0);
            p++;

            var itemImage = ToggleGameObject.GetComponentInChildren<ItemImageManager>();
            try
            {
                itemImage.GetComponentsInChildren<Image>()[0].sprite = GetItemFromItemsCollection(t.name).sprite;
            }
            catch (System.Exception e)
            {
                Debug.Log("Privevio's Error: No Sprite for the item : " + t.name + " | " + e);
            }

            // The label is the first Text under the toggle. UpdateToggleQuantityForTrunk rewrites
            // the same Text after moves.
            ToggleGameObject.GetComponentInChildren<Text>().text = t.quantity.ToString();
            if (isTrunk)
            {
                TrunkItemToggles.Add(ToggleGameObject);
            }
            else
            {
                InventoryItemToggles.Add(ToggleGameObject);
            }
        }
    }

    GameObject BuildToggle(LightItem item, bool isTrunk)
    {
        // The listener captures this very LightItem and its side, so HandleToggleSelected receives
        // the list entry itself, not a copy.
        var ToggleGameObject = Instantiate(TogglePrefab);
        var toggle = ToggleGameObject.GetComponent<Toggle>();

        toggle.isOn = false;

        toggle.onValueChanged.AddListener((val) =>
        {
            HandleToggleSelected(val, toggle, item, isTrunk);
        });
        return ToggleGameObject;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Becomes true when a Player-tagged collider enters; other colliders cannot clear it.
        isInContactWithPlayer |= collision.CompareTag("Player");
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // Cleared only when a Player-tagged collider leaves; other colliders leave it as it is.
        isInContactWithPlayer &= !collision.CompareTag("Player");
    }

    //We use this method to handle what happens when a toggle is selected & hence a Display & it's activities needs to be handled
    public void HandleToggleSelected(bool val, Toggle toggle, LightItem item, bool isTrunk)
    {
        // On turn-on, records the item and toggle and turns the previous toggle off, which
        // re-enters this method with false and resets the buttons. It then shows this side's move
        // buttons and enables each one only if the destination has room. Example: 10 free, space
        // 3, quantity 4: move-one passes (7), while move-all fails (10 - 12 = -2) and is made
        // non-interactable.
        if (val)
        {
            var it = GetItemFromItemsCollection(item.name);
            SelectedItem = item;

            //Select the new toggle
            if (SelectedToggle)
            {
                SelectedToggle.isOn = false;
            }
            SelectedToggle = toggle;

            if (isTrunk)
            {
                var playerItems = playerController.GetComponent<ItemManager>();
                // Old click listeners are dropped first, so a button moves only the item selected
                // now.
                MoveOneToInventoryButton.onClick.RemoveAllListeners();
                MoveAllToInventoryButton.onClick.RemoveAllListeners();
                MoveOneToInventoryButton.gameObject.SetActive(true);
                MoveAllToInventoryButton.gameObject.SetActive(true);
                MoveOneToTrunkButton.gameObject.SetActive(false);
                MoveAllToTrunkButton.gameObject.SetActive(false);


                if ((SpaceInInventory - it.SpaceRequired) > -1)
                {
                    MoveOneToInventoryButton.interactable = true;
                    MoveOneToInventoryButton.onClick.AddListener(delegate { StartCoroutine(HandleMoveToInventoryOrTrunk(isTrunk, item, false)); });
                }
                else
                {
                    MoveOneToInventoryButton.interactable = false;
                }

                if ((SpaceInInventory - (it.SpaceRequired * item.quantity)) > -1)
                {
                    MoveAllToInventoryButton.interactable = true;
                    MoveAllToInventoryButton.onClick.AddListener(delegate { StartCoroutine(HandleMoveToInventoryOrTrunk(isTrunk, item, true)); });
                }
                else
                {
                    MoveAllToInventoryButton.interactable = false;
                }

            }
            else
            {
                MoveOneToTrunkButton.onClick.RemoveAllListeners();
                MoveAllToTrunkButton.onClick.RemoveAllListeners();
                MoveOneToTrunkButton.gameObject.SetActive(true);
                MoveAllToTrunkButton.gameObject.SetActive(true);
                MoveOneToInventoryButton.gameObject.SetActive(false);
                MoveAllToInventoryButton.gameObject.SetActive(false);

                if ((SpaceInTrunk - it.SpaceRequired) > -1)
                {
                    MoveOneToTrunkButton.interactable = true;
                    MoveOneToTrunkButton.onClick.AddListener(delegate { StartCoroutine(HandleMoveToInventoryOrTrunk(isTrunk, item, false)); });
                }
                else
                {
                    MoveOneToTrunkButton.interactable = false;
                }

                if ((SpaceInTrunk - (it.SpaceRequired * item.quantity)) > -1)
                {
                    MoveAllToTrunkButton.interactable = true;
                    MoveAllToTrunkButton.onClick.AddListener(delegate { StartCoroutine(HandleMoveToInventoryOrTrunk(isTrunk, item, true)); });
                }
                else
                {
                    MoveAllToTrunkButton.interactable = false;
                }
            }

        }
        else
        {
            // Turning a toggle off drops every move listener and makes all four buttons
            // interactable again.
            ResetMoveButtons();
        }
    }

    void ResetMoveButtons()
    {
        MoveOneToTrunkButton.onClick.RemoveAllListeners();
        MoveOneToTrunkButton.interactable = true;
        MoveAllToTrunkButton.onClick.RemoveAllListeners();
        MoveAllToTrunkButton.interactable = true;
        MoveOneToInventoryButton.onClick.RemoveAllListeners();
        MoveOneToInventoryButton.interactable = true;
        MoveAllToInventoryButton.onClick.RemoveAllListeners();
        MoveAllToInventoryButton.interactable = true;
    }


    /// <summary>
    /// Does the actual move one frame later. The destination receives a fresh copy, so the two
    /// lists never share a LightItem, and the source is reduced by name. Afterwards the grids are
    /// brought back in line and the stored toggle is forgotten. The buttons are reset, the
    /// remembered toggle is reselected and free space is recomputed.
    /// </summary>
    IEnumerator HandleMoveToInventoryOrTrunk(bool isTrunk, LightItem item, bool isAll)
    {
        yield return null;

        // Example: move-all on a stack of 5 gives q = 5, and move-one gives 1. A stack of 0 gives
        // 0, and nothing happens.
        var q = (isAll) ? item.quantity : 1;
        var playerItems = playerController.GetComponent<ItemManager>();

        if (q > 0)
        {
            if (isTrunk)
            {
                //move items to inventory
                if (TrunkItems.Count > 0)
                {
                    var itemCopy = NoRefItemCopy(item);
                    playerItems.AddItem(itemCopy, q);

                    if (!InfiniteItems)
                    {
                        // RemoveItems only subtracts. An entry that reaches zero stays until
                        // UpdateToggleQuantityForTrunk removes it.
                        RemoveItems(item.name, q);
                    }

                    // The toggle list still has its pre-move size here; the grid resync that
                    // follows may shrink it.
                    LastTrunkSelectedItem = Mathf.Clamp(LastTrunkSelectedItem, 0, TrunkItemToggles.Count - 1);

                    var itemName = new LocalizedString("ItemsCollection", itemCopy.name).GetLocalizedString();

                    LocalizedString itemtransferredMessagelString = new LocalizedString("MainCityUI", "itemtransferredmessage");
                    itemtransferredMessagelString.Arguments = new[]
                    {
                        new Dictionary<string, string>
                        {
                            {"itemname",itemName },
                            {"num",q.ToString() }
                        }
                    };

                    // The message is shown a frame later through HandleNotification, with the
                    // localized item name and the count as its arguments.
                    StartCoroutine(HandleNotification(itemtransferredMessagelString.GetLocalizedString()));
                }
            }
            else
            {
                //move to trunk
                if (playerController.GetComponent<ItemManager>().items.Count > 0)
                {
                    var itemCopy = NoRefItemCopy(item);
                    // AddItem either adds q to an existing trunk entry of that name or appends the
                    // copy with its quantity set to q.
                    AddItem(itemCopy, q);

                    playerItems.RemoveItems(item.name, q);

                    LastInventorySelectedItem = Mathf.Clamp(LastInventorySelectedItem, 0, InventoryItemToggles.Count - 1);

                    // The index is also capped by the inventory list itself, which the removal may
                    // have left shorter than the toggle list.
                    if (LastInventorySelectedItem >= playerItems.items.Count)
                    {
                        LastInventorySelectedItem = playerItems.items.Count - 1;
                    }
                    var itemName = new LocalizedString("ItemsCollection", itemCopy.name).GetLocalizedString();

                    LocalizedString itemtransferredMessagelString = new LocalizedString("MainCityUI", "itemtransferredmessage");
                    itemtransferredMessagelString.Arguments = new[]
                    {
                        new Dictionary<string, string>
                        {
                            {"itemname",itemName },
                            {"num",q.ToString() }
                        }
                    };
                    StartCoroutine(HandleNotification(itemtransferredMessagelString.GetLocalizedString()));
                }
            }

            UpdateToggleQuantityForTrunk(item.name, isTrunk);
            // The grids may have been rebuilt and the old toggle destroyed. Clearing the reference
            // stops HandleToggleSelected from switching that toggle off.
            SelectedToggle = null;

            ResetMoveButtons();
            // Reselects the remembered toggle of the active side, so SelectedItem points at an
            // entry of the updated list.
            HandleSelectedList();
            UpdateSpaces();

        }
    }

    /// <summary>
    /// Brings both grids in line with the data after a move. A zero-quantity trunk entry at the
    /// selected index is removed. A grid is rebuilt when the item vanished from a list or the
    /// toggle count no longer matches the item count; otherwise only the label of the moved item's
    /// toggle is rewritten.
    /// </summary>
    void UpdateToggleQuantityForTrunk(string name, bool isTrunk)
    {
        if (isTrunk)
        {
            if (TrunkItems.Count > 0)
            {
                // The moved item's entry is found by name: a click may move another than the
                // selected one.
                if (TrunkItems[GetItemIndex(name)].quantity == 0)
                {
                    TrunkItems.RemoveAt(GetItemIndex(name));
                    // Keeps the remembered trunk index inside the shorter list. Example: removing
                    // one of 5 entries while index 4 is remembered gives 3.
                    LastTrunkSelectedItem = Mathf.Clamp(LastTrunkSelectedItem, 0, TrunkItems.Count - 1);
                }
                if (hasItem(name))
                {
                    TrunkItemToggles[GetItemIndex(name)].GetComponentInChildren<Text>().text = TrunkItems[GetItemIndex(name)].quantity.ToString();
                }
                else
                {
                    ClearPanelsFromContentArea(TrunkContentArea);
                    TrunkItemToggles.Clear();
                    BuildList(TrunkItems, TrunkContentArea, true);
                }
                var itemManager = playerController.GetComponent<ItemManager>();
                // The inventory index is looked up before hasItem and is only used when the item
                // is present.
                var j = itemManager.GetItemIndex(name);
                if (itemManager.hasItem(name))
                {
                    // A new kind of item added to the inventory makes the list and toggle counts
                    // differ (for example 4 entries and 3 toggles), and that needs a full rebuild.
                    // A stack that only grew just gets its label rewritten.
                    if (itemManager.items.Count != InventoryItemToggles.Count)
                    {
                        ClearPanelsFromContentArea(InventoryContentArea);
                        InventoryItemToggles.Clear();
                        BuildList(itemManager.items, InventoryContentArea, false);
                    }
                    else
                    {
                        InventoryItemToggles[j].GetComponentInChildren<Text>().text = itemManager.items[j].quantity.ToString();
                    }
                }
                else
                {
                    ClearPanelsFromContentArea(InventoryContentArea);
                    InventoryItemToggles.Clear();
                    BuildList(itemManager.items, InventoryContentArea, false);
                }
            }
        }
        //OccursWhen ye transfer to trunk
        else
        {
            var itemManager = playerController.GetComponent<ItemManager>();
            if (itemManager.items.Count > 0)
            {
                var j = itemManager.GetItemIndex(name);
                if (itemManager.hasItem(name))
                {
                    // A stack emptied by the move is removed here, and the inventory grid is
                    // rebuilt when the list and toggle counts no longer match.
                    if (itemManager.items[j].quantity == 0)
                    {
                        itemManager.items.RemoveAt(j);
                        LastInventorySelectedItem = Mathf.Clamp(LastInventorySelectedItem, 0, itemManager.items.Count - 1);
                        if (itemManager.items.Count != InventoryItemToggles.Count)
                        {
                            ClearPanelsFromContentArea(InventoryContentArea);
                            InventoryItemToggles.Clear();
                            BuildList(itemManager.items, InventoryContentArea, false);
                        }
                    }
                    else
                    {
                        InventoryItemToggles[j].GetComponentInChildren<Text>().text = itemManager.items[j].quantity.ToString();
                    }

                }
                else
                {
                    ClearPanelsFromContentArea(InventoryContentArea);
                    InventoryItemToggles.Clear();
                    BuildList(itemManager.items, InventoryContentArea, false);
                }
                if (hasItem(name))
                {
                    // Moving a kind the trunk did not hold appends a trunk entry, so the counts
                    // differ and the trunk grid is rebuilt. An existing stack only gets its label
                    // updated.
                    if (TrunkItems.Count != TrunkItemToggles.Count)
                    {
                        ClearPanelsFromContentArea(TrunkContentArea);
                        TrunkItemToggles.Clear();
                        BuildList(TrunkItems, TrunkContentArea, true);
                        LastTrunkSelectedItem = Mathf.Clamp(LastTrunkSelectedItem, 0, TrunkItems.Count - 1);
                    }
                    else
                    {
                        TrunkItemToggles[GetItemIndex(name)].GetComponentInChildren<Text>().text = TrunkItems[GetItemIndex(name)].quantity.ToString();
                    }

                }
                else
                {
                    ClearPanelsFromContentArea(TrunkContentArea);
                    TrunkItemToggles.Clear();
                    BuildList(TrunkItems, TrunkContentArea, true);
                    LastTrunkSelectedItem = Mathf.Clamp(LastTrunkSelectedItem, 0, TrunkItems.Count - 1);
                }
            }
            else
            {
                // With the inventory empty, its grid is cleared without a rebuild, and only the
                // trunk grid is built again.
                ClearPanelsFromContentArea(InventoryContentArea);
                InventoryItemToggles.Clear();
                ClearPanelsFromContentArea(TrunkContentArea);
                TrunkItemToggles.Clear();
                BuildList(TrunkItems, TrunkContentArea, true);
            }


        }
    }

    /// <summary>
    /// A fresh LightItem with the same name and quantity 0. The receiving AddItem sets its
    /// quantity, so the source entry is never shared.
    /// </summary>
    LightItem NoRefItemCopy(LightItem item)
    {
        return new LightItem { quantity = 0, name = item.name };
    }
    /// <summary>
    /// Returns the index of the first trunk entry with this name, or -1. Example: in [apple,
    /// bread], bread gives 1 and fish gives -1.
    /// </summary>
    int GetItemIndex(string name)
    {
        bool itemIsAvailable = false;

        int index = -1;
        foreach (var t in TrunkItems)
        {
            index++;
            if (t.name == name)
            {
                itemIsAvailable = true;
            }

            if (itemIsAvailable)
            {
                return index;
            }
        }
        return -1;
    }

    /// <summary>
    /// Subtracts quantity from the first entry with this name and returns true. An entry already at
    /// zero or below is removed instead, and false is returned; an unknown name also returns false.
    /// On an InfiniteItems trunk nothing changes and the result is true. Example: 3 in stock minus
    /// 3 leaves an entry of 0 in the list.
    /// </summary>
    bool RemoveItems(string name, int quantity)
    {
        if (!InfiniteItems)
        {
            var j = GetItemIndex(name);
            bool hasRemoved = false;
            if (j > -1)
            {
                if ((TrunkItems[j].quantity <= 0))
                {
                    TrunkItems.RemoveAt(j);
                    hasRemoved = false;
                    return hasRemoved;
                }
                hasRemoved = true;
                TrunkItems[j].quantity -= quantity;
            }
            return hasRemoved;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Linear search for any trunk entry with this name.
    /// </summary>
    bool hasItem(string name)
    {

        foreach (var item in TrunkItems)
        {
            if (item.name == name)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Adds one unit to an existing entry, or appends the passed object itself with whatever
    /// quantity it carries.
    /// </summary>
    void AddItem(LightItem item)
    {
        if (hasItem(item.name))
        {
            var i = GetItemIndex(item.name);
            TrunkItems[i].quantity++;
        }
        else
        {
            TrunkItems.Add(item);
        }
    }

    /// <summary>
    /// Adds quantity to an existing entry. Otherwise the passed object is given that quantity and
    /// appended, so the list takes over the caller's object.
    /// </summary>
    void AddItem(LightItem item, int quantity)
    {
        if (hasItem(item.name))
        {
            var i = GetItemIndex(item.name);
            TrunkItems[i].quantity += quantity;
        }
        else
        {
            item.quantity = quantity;
            TrunkItems.Add(item);
        }
    }
    /// <summary>
    /// Returns the first ItemsCollection entry with this name, or null when none matches. The
    /// callers in this class read fields of the result without a null check.
    /// </summary>
    Item GetItemFromItemsCollection(string name)
    {
        Item item = null;
        foreach (var i in itemsCollection.items)
        {
            if (i.name == name)
            {
                item = i;
                break;
            }
        }
        return item;
    }

    /// <summary>
    /// Recomputes both free spaces from the lists and updates the bars and texts. Unlike BuildList,
    /// it counts every entry with or without a sprite and has no InfiniteItems case. Example: a
    /// capacity of 200 holding 4 units of space 5 and 2 of space 10 leaves 160, a fill of 0.8 and
    /// the text 160 / 200.
    /// </summary>
    void UpdateSpaces()
    {
        var playerItems = playerController.GetComponent<ItemManager>();
        int SpaceCounter = 0;

        foreach (var t in TrunkItems)
        {
            var item = GetItemFromItemsCollection(t.name);
            SpaceCounter += (t.quantity * item.SpaceRequired);
        }
        SpaceInTrunk = (MaxSpaceInTrunk - SpaceCounter);
        SpaceInTrunkImage.fillAmount = (float)SpaceInTrunk / (float)MaxSpaceInTrunk;
        SpaceInTrunkText.text = SpaceInTrunk.ToString() + " / " + MaxSpaceInTrunk.ToString();

        SpaceCounter = 0;

        foreach (var t in playerItems.items)
        {
            var item = GetItemFromItemsCollection(t.name);
            SpaceCounter += (t.quantity * item.SpaceRequired);
        }
        SpaceInInventory = (playerItems.TotalSpace - SpaceCounter);
        SPaceInInventoryImage.fillAmount = (float)SpaceInInventory / (float)playerItems.TotalSpace;
        SpaceInInventoryText.text = SpaceInInventory.ToString() + " / " + playerItems.TotalSpace.ToString();
    }

    /// <summary>
    /// Shows the message one frame later on the first ConsumtionNotificationManager found.
    /// </summary>
    IEnumerator HandleNotification(string message)
    {
        yield return null;

        FindObjectOfType<ConsumtionNotificationManager>().ShowNotifications(message);
    }
}
