using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.InputSystem;
using UnityEngine.SocialPlatforms;
using UnityEngine.Localization; //new API
using UnityEngine.Localization.Settings; //new API

/// <summary>
/// Phone inventory screen: builds a grid of tiles from the player's items, tracks one selected tile
/// and runs hold-to-eat and hold-to-drop while the canvas is active.
/// </summary>
public class InventoryCanvasManager : MonoBehaviour
{
    public ItemManager itemManager;
    public GameObject PhoneObject;
    public GameObject itemTileButtonPrefab;
    public GameObject notificationPrefab;
    public GameObject quantityPrefab;
    public GameObject itemImagePrefab;
    public Text DaysAwakeText;
    public ScrollRect MyScrollRect;
    public GameObject ItemStatsPanel;
    [Space(20)]
    public int SelectedScreen;
    #region Item Selection Variables
    [Space(10)]
    [Header("Item Selection Info")]
    public Sprite UnselectedBG;
    public Sprite SelectedBG;
    //Variables for item selection
    public Text ItemNameText;
    public Image ItemImage;
    public Text ItemQuantityText;
    public Text ItemStaminaText;
    public Text ItemHealthText;
    public Text ItemSpaceText;

    public Text SpaceText;
    public Image SpaceImage;
    #endregion

    #region Keys
    [Space(10)]
    [Header("Keys")]
    public GameObject Fire1Key;
    public GameObject Fire2Key;
    public GameObject Fire3Key;
    public GameObject Fire1KeyText;
    public GameObject Fire2KeyText;
    public GameObject Fire3KeyText;
    #endregion

    //Delegate Declaration
    public delegate void OnHandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue);
    public static event OnHandleAnalytics onHandleAnalytics;

    private ItemsCollection itemsCollection;
    private PlayerController playerController;
    private List<GameObject> itemTiles;
    private float arrowKeyTimer;
    private float consumptionKeyTimer;
    /// <summary>
    /// Index into both itemTiles and itemManager.items, so it only points at the right item while
    /// every listed item has quantity above zero and tiles are built in list order.
    /// </summary>
    private int Selected;
    private bool CanBeConsumed;
    private PlayerInputActions playerInputActions;
    bool isConsumePressed = false;
    bool isDropPressed = false;
    bool isSwitch = false;
    bool isOpen = false;

    private void Awake()
    {
        // Created in Awake so OnEnable, which may run before Start, already has an action set to
        // enable.
        playerInputActions = new PlayerInputActions();
    }

    void Start()
    {
        arrowKeyTimer = 0;
        consumptionKeyTimer = 0;
        // This handler rebuilds tiles only while the screen is open, because the tile list is
        // cleared on close.
        ItemManager.onItemManagerChanged += ItemManager_onItemManagerChanged;
        itemsCollection = FindObjectOfType<ItemsCollection>();
        playerInputActions.Inventory.Close.performed += Close_performed;
        playerInputActions.Inventory.Consume.started += Consume_started;
        playerInputActions.Inventory.Drop.started += Drop_started;
        playerInputActions.Inventory.Consume.canceled += Consume_canceled;
        playerInputActions.Inventory.Drop.canceled += Drop_canceled;
        playerInputActions.Inventory.Switch.performed += Switch_performed;
        playerInputActions.Inventory.SwitchLeft.performed += SwitchLeft_performed;
    }

    private void ItemManager_onItemManagerChanged()
    {
        if (isOpen)
        {
            ClearPhoneTiles();
            BuildPhoneTiles();
            // The new tiles take the selection, kept inside the list if it shrank.
            if (itemTiles.Count > 0)
            {
                this.Selected = Mathf.Clamp(Selected, 0, itemTiles.Count - 1);
                SelectButton(itemTiles[Selected]);
            }
            else
            {
                ItemStatsPanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hands control to the townsfolk list: this screen's map is disabled before the pause map is
    /// enabled, and isSwitch makes AfterClose freeze time again after Close has set it to 1.
    /// </summary>
    private void Switch_performed(InputAction.CallbackContext obj)
    {
        playerInputActions.Inventory.Disable();
        playerInputActions.PauseManager.Enable();
        FindObjectOfType<AllCanvasManager>().GetNPCListCanvas().SetActive(true);
        isSwitch = true;
        Close();
    }

    private void OnDestroy()
    {
        ItemManager.onItemManagerChanged -= ItemManager_onItemManagerChanged;
        playerInputActions.Inventory.Close.performed -= Close_performed;
        playerInputActions.Inventory.Consume.started -= Consume_started;
        playerInputActions.Inventory.Drop.started -= Drop_started;
        playerInputActions.Inventory.Consume.canceled -= Consume_canceled;
        playerInputActions.Inventory.Drop.canceled -= Drop_canceled;
        playerInputActions.Inventory.Switch.performed -= Switch_performed;
        playerInputActions.Inventory.SwitchLeft.performed -= SwitchLeft_performed;
    }

    private void SwitchLeft_performed(InputAction.CallbackContext obj)
    {
        playerInputActions.Inventory.Disable();
        playerInputActions.PauseManager.Enable();
        FindObjectOfType<AllCanvasManager>().GetPauseCanvas().SetActive(true);
        isSwitch = true;
        Close();
    }

    /// <summary>
    /// Resetting the shared timer to 1 means the next hold starts a full second from zero.
    /// </summary>
    private void Drop_canceled(InputAction.CallbackContext obj)
    {
        Fire2Key.GetComponentInChildren<KeyProgressManager>().SetProgress(0f);
        consumptionKeyTimer = 1;
        isDropPressed= false;
    }

    private void Consume_canceled(InputAction.CallbackContext obj)
    {
        isConsumePressed = false;
        Fire1Key.GetComponentInChildren<KeyProgressManager>(true).SetProgress(0f);
        consumptionKeyTimer=1;
    }

    private void Drop_started(InputAction.CallbackContext obj)
    {
        isDropPressed = true;
    }

    private void Consume_started(InputAction.CallbackContext obj)
    {
        isConsumePressed = true;
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        isSwitch = false;
        Close();
    }

    // Update is called once per frame
    void Update()
    {
        // Consume and drop share one timer, so holding both keys counts it down twice per frame
        // and finishes in about half a second.
        if(CanBeConsumed && isConsumePressed)
        {
            if (consumptionKeyTimer > 0)
            {
                // Unscaled time keeps the hold working while the game is paused at timeScale 0;
                // progress goes 0 to 1 as the timer falls from 1 to 0.
                consumptionKeyTimer -= Time.unscaledDeltaTime;
                Fire1Key.GetComponentInChildren<KeyProgressManager>().SetProgress(1f-consumptionKeyTimer);
                if (consumptionKeyTimer <= 0)
                {
                    HandleConsumption();
                }
            }
            else
            {
                // Once an action has fired the timer sits at or below zero; restarting it at 1
                // lets a held key repeat after another second.
                consumptionKeyTimer = 1;
            }
        }

        if(isDropPressed)
        {
            if (consumptionKeyTimer > 0)
            {
                consumptionKeyTimer -= Time.unscaledDeltaTime;
                Fire2Key.GetComponentInChildren<KeyProgressManager>().SetProgress(1f-consumptionKeyTimer);
                if (consumptionKeyTimer <= 0)
                {
                    HandleDrop();
                }
            }
            else
            {
                consumptionKeyTimer = 1;
            }
        }

        // After a move, further stick input is ignored for 0.3 seconds so one push moves the
        // selection by a single step.
        if(arrowKeyTimer > 0)
        {
            arrowKeyTimer -= Time.unscaledDeltaTime;
        }
        else
        {
            Vector2 selectedInput = playerInputActions.Inventory.Select.ReadValue<Vector2>();
            HandleSelect(selectedInput.x, selectedInput.y);
        }
    }

    private void OnEnable()
    {
        isOpen = true;
        playerInputActions.Inventory.Enable();
        this.playerController = FindObjectOfType<PlayerController>();
        // Refreshed every time the screen opens so the inventory always reflects the current
        // player object.
        this.itemManager = playerController.GetComponent<ItemManager>();
        playerController.HandleDialogShowing();
        // A fresh list is needed because Close leaves the old tiles destroyed and cleared.
        itemTiles = new List<GameObject>();
        itemsCollection = FindObjectOfType<ItemsCollection>();
        this.BuildPhoneTiles();
        this.Selected = 0;
        arrowKeyTimer = 0;
        if (itemTiles.Count > 0)
        {
            SelectButton(itemTiles[Selected]);
        }
        HandleSpace();
        HandleDaysAwakeTextLocalization();
    }

    private void HandleSpace()
    {
        ItemManager itemManager = playerController.GetComponent<ItemManager>();
        itemManager.CalculateTotalSpace();
        // Shows used space over total, e.g. total 20 with 8 remaining reads "12 / 20" and fills
        // the bar to 0.6.
        SpaceText.text = (itemManager.TotalSpace - itemManager.remainingSpace).ToString() + " / " + itemManager.TotalSpace.ToString();
        SpaceImage.fillAmount = (itemManager.TotalSpace - itemManager.remainingSpace) / (float)itemManager.TotalSpace;
    }

    /// <summary>
    /// This function sets localization when Inventory is Enabled for days awake text depending on whether there is one day or more than one days
    /// </summary>
    private void HandleDaysAwakeTextLocalization()
    {
        LocalizedString msgText = new LocalizedString { TableReference = "MainCityUI", TableEntryReference = "days_awake_text" };

        var values = new Dictionary<string, string>
            {
                { "Days", FindObjectOfType<DayAndNightCycle>().NumberOfDays.ToString() }
            };

        // The dictionary is passed as the single argument so the table entry can refer to it by
        // the key "Days".
        msgText.Arguments = new object[] { values };
        DaysAwakeText.text = msgText.GetLocalizedString();
    }
    /// <summary>
    /// This function handles when the player consumes an item
    /// </summary>
    private void HandleConsumption()
    {
        // Guards an empty inventory; Selected is assumed to index an existing item.
        if (itemManager.items.Count > 0)
        {
            // Name and quantity are read before consuming because the entry may be gone
            // afterwards.
            string consumedItemName = itemManager.items[Selected].name;
            int previousQuantity = itemManager.items[Selected].quantity;
            itemManager.ConsumeItem(itemManager.items[Selected].name);
            if (itemManager.hasItem(consumedItemName))
            {

                itemTiles[Selected].GetComponentInChildren<Text>().text = itemManager.items[Selected].quantity.ToString();
                UpdateItemInfo();
            }
            // A stack of one is now empty, so the grid is rebuilt and the selection clamped so it
            // never points past the last tile.
            if (previousQuantity == 1) // Inventory Item Has Run Out
            {

                this.ClearPhoneTiles();
                itemTiles = new List<GameObject>();
                this.BuildPhoneTiles();
                if (itemTiles.Count > 0)
                {
                    this.Selected = Mathf.Clamp(Selected, 0, itemTiles.Count - 1);
                    SelectButton(itemTiles[Selected]);
                }
                else
                {
                    ItemStatsPanel.SetActive(false);
                }

            }
            gameObject.GetComponent<PhoneAudioManager>().PlayCrunchClip();
            HandleSpace();
        }
    }

    /// <summary>
    /// This function is for when the itemtile is dropped after the key is pressed long enough
    /// </summary>
    private void HandleDrop()
    {
        if (itemManager.items.Count > 0)
        {
            // Removes the whole entry at the selected index, so the grid must be rebuilt before
            // selecting again.
            itemManager.RemoveItemFromList(Selected);
            this.ClearPhoneTiles();
            itemTiles = new List<GameObject>();
            this.BuildPhoneTiles();
            if (itemTiles.Count > 0)
            {
                // Keeps the same position when possible, e.g. dropping the last of 5 tiles at
                // index 4 moves the selection to 3.
                this.Selected = Mathf.Clamp(Selected, 0, itemTiles.Count - 1);
                SelectButton(itemTiles[Selected]);
            }
            else
            {
                ItemStatsPanel.SetActive(false);
            }
            HandleSpace();
        }
    }

    /// <summary>
    /// This function is used to select the itemtile the user wants.It calls functions to unselect the unselected itemtile and select the other
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    private void HandleSelect(float x, float y)
    {
        if (itemTiles.Count <= 0)
        {
            return;
        }
        // Only near-full deflection counts, so a slightly tilted stick does not move the
        // selection.
        if (x > 0.9f || x < -0.9f)
        {
            arrowKeyTimer = 0.3F;
            UnselectButton(itemTiles[Selected]);
            if (x > 0.9f)
                Selected++;
            if (x < -0.9f)
                Selected--;
            Selected = Mathf.Clamp(Selected, 0, itemTiles.Count - 1);
            SelectButton(itemTiles[Selected]);
        }
        if (y > 0.9f || y < -0.9f)
        {
            arrowKeyTimer = 0.3F;
            UnselectButton(itemTiles[Selected]);
            if (y > 0.9f)
                Selected-=3;
            if (y < -0.9f)
                Selected+=3;
            Selected = Mathf.Clamp(Selected, 0, itemTiles.Count - 1);
            SelectButton(itemTiles[Selected]);
            
            // Scrolls so the selected row is in view, shifted 90 units down from the snap
            // position.
            MyScrollRect.content.localPosition = new Vector3(0, MyScrollRect.GetSnapToPositionToBringChildIntoView(itemTiles[Selected].GetComponent<RectTransform>()).y-90,0);

        }
    }

    /// <summary>
    /// This function is used to unselect itemtiles by changing the respective image to the SelectedBG Sprite
    /// </summary>
    /// <param name="gm"></param>
    private void UnselectButton(GameObject gm)
    {
        // Unselected tiles get SelectedBG and the chosen tile gets UnselectedBG, so the two sprite
        // fields are used the other way round from their names.
        gm.GetComponent<Image>().sprite = this.SelectedBG;

    }

    /// <summary>
    /// This function is used to select itemtiles by changing the respective image to the UnselectedBG Sprite
    /// </summary>
    /// <param name="gm"></param>

    private void SelectButton(GameObject gm)
    {
        gm.GetComponent<Image>().sprite = this.UnselectedBG;
        UpdateItemInfo();
    }

    /// <summary>
    /// This function updates all the information of the selected itemtile according to the selected item in the inventory.
    /// </summary>
    void UpdateItemInfo()
    {
        // Any failure here, such as an index out of range or an item missing from the collection,
        // is only logged and leaves the panel partly updated.
        try
        {
            itemManager = playerController.GetComponent<ItemManager>();
            LocalizedString itemNameSelected = new LocalizedString { TableReference = "ItemsCollection", TableEntryReference = itemManager.items[Selected].name };
            string selectedString = itemNameSelected.GetLocalizedString();
            this.ItemNameText.text = selectedString; 

            LocalizedString itemQuantitySelected = new LocalizedString { TableReference = "MainCityUI", TableEntryReference = "quantityAvailableMessage" };

            var values = new Dictionary<string, string>
            {
                { "quantity", itemManager.items[Selected].quantity.ToString() }
            };

            itemQuantitySelected.Arguments = new object[] { values };
            ItemQuantityText.text = itemQuantitySelected.GetLocalizedString();
            Item CurrentItem = GetItemFromItemsCollection(itemManager.items[Selected].name);
            // Decides whether stamina and health lines and the eat key are shown, and also gates
            // the hold-to-eat in Update.
            CanBeConsumed = CurrentItem.isEdible;
            //If item can be consumed then show the stamina and health points otherwise not
            ItemSpaceText.gameObject.SetActive(true);
            LocalizedString itemSpace = new LocalizedString { TableReference = "MainCityUI", TableEntryReference = "space_required" };

            var spaceValues = new Dictionary<string, string>
            {
                { "space", CurrentItem.SpaceRequired.ToString() }
            };

            itemSpace.Arguments = new object[] { spaceValues };
            ItemSpaceText.text = itemSpace.GetLocalizedString();
            if (CanBeConsumed)
            {
                ItemStaminaText.gameObject.SetActive(true);
                ItemHealthText.gameObject.SetActive(true);

                LocalizedString staminaTextLocalized = new LocalizedString { TableReference = "MainCityUI", TableEntryReference = "staminaInventoryText" };

                var staminaValues = new Dictionary<string, string>
                {
                    { "stamina", CurrentItem.StaminaGainedAfterEating.ToString() }
                };

                staminaTextLocalized.Arguments = new object[] { staminaValues };
                ItemStaminaText.text = staminaTextLocalized.GetLocalizedString();

                LocalizedString healthTextLocalized = new LocalizedString { TableReference = "MainCityUI", TableEntryReference = "healthInventoryText" };

                var healthValues = new Dictionary<string, string>
                {
                    { "health", CurrentItem.HealthGainedAfterEating.ToString() }
                };

                healthTextLocalized.Arguments = new object[] { healthValues };
                ItemHealthText.text = healthTextLocalized.GetLocalizedString();
            }
            else
            {
                ItemStaminaText.gameObject.SetActive(false);
                ItemHealthText.gameObject.SetActive(false);
            }
            this.ItemImage.sprite = CurrentItem.sprite;
            HandleConsumeButton();
        }
        catch (System.Exception e)
        {
            Debug.Log("Inventory Exception :"+e);
        }
    }

    /// <summary>
    /// This function disables the Fire1Key and Fire1KeyText if the selected item cannot be consumed and vice versa if it can be consumed
    /// </summary>
    void HandleConsumeButton()
    {
        //If the selected item can be eaten then only show the Fire1 key
        Fire1Key.SetActive(CanBeConsumed);
        Fire1KeyText.SetActive(CanBeConsumed);
    }

    public void AfterClose()
    {
        gameObject.SetActive(false);
        playerController.HandleDialogHiding();
        ClearPhoneTiles();
        if (isSwitch == true)
        {
            // When switching to another menu, time stays frozen after Close set it to 1.
            Time.timeScale = 0;
            isSwitch = false;
        }
        
    }

    public void Pause()
    {
        Time.timeScale = 0;
    }

    private void ExitGame()
    {

        HandleAnalytics("QuitGame", "TimeSpent", Time.time.ToString());
        Application.Quit();
    }

    public void Close()
    {
        isOpen = false;
        // Resumes game time before the canvas is hidden.
        Time.timeScale = 1;
        playerInputActions.Inventory.Disable();
        AfterClose();
    }

    /// <summary>
    /// Function for debugging if item quantity does not decrement to 0
    /// The function was added because the items were decrementing to 0 and not being removed from the itemmanager
    /// </summary>
    private void ForceRecheckOfQuantity()
    {
        // Removes at most one entry per call because the list cannot be changed while the loop is
        // iterating it.
        foreach (LightItem item in itemManager.items)
        {
            if (item.quantity <= 0)
            {
                itemManager.items.Remove(item);
                break;
            }
        }
    }

    /// <summary>
    /// This function dynamically instantiates itemtiles, buttons, images and makes sure the numbers update according to the itemlist in the itemManager
    /// </summary>
    public void BuildPhoneTiles()
    {
        ForceRecheckOfQuantity();
        // Grid column and row for the next tile; column wraps after three.
        int x = 0;
        int y = 0;
        foreach (LightItem item in itemManager.items) //Foreach LightItems
        {
            if (item.quantity > 0)
            {
                ItemStatsPanel.SetActive(true);
                //Instantiate the ItemTile Game object from the prefab
                GameObject ItemTile = GameObject.Instantiate(itemTileButtonPrefab);
                //Set it as child of the phone screen, so all the buttons are on the screen of the phone
                ItemTile.transform.SetParent(PhoneObject.transform, false);
                //Position the ItemTile at the correct x and y coordinates.Changes based on the number of columns and rows
                ItemTile.transform.localPosition = ItemTile.transform.localPosition + new Vector3(5 + (x * 55), -20 + (y * -55), 0);

                if (GetItemFromItemsCollection(item.name).isEdible)
                {
                    // Only edible items get a click handler; the lambda captures this item's name.
                    ItemTile.GetComponent<Button>().onClick.AddListener(() => HandleButtonClick(item.name));
                }

                //Notification is the red circle that shows how many of that item you have.

                //Instantiation of item image prefab
                GameObject ItemSprite = GameObject.Instantiate(itemImagePrefab);
                //Set it as child of the ItemButton
                ItemSprite.transform.SetParent(ItemTile.transform, false);
                //Set itemsprite
                ItemSprite.GetComponent<Image>().sprite = FindSpriteInItemsCollection(item.name);

                //Instantiation of notification prefab
                GameObject Notification = GameObject.Instantiate(notificationPrefab);
                //Set it as child of the ItemButton
                Notification.transform.SetParent(ItemTile.transform, false);

                GameObject Quantity = GameObject.Instantiate(quantityPrefab);
                //Set it as child of the Notification
                Quantity.transform.SetParent(Notification.transform, false);
                Quantity.GetComponent<Text>().text = item.quantity + "";



                x++;
                // Only tiles with quantity above zero are added, keeping tile indexes matched to
                // item indexes.
                itemTiles.Add(ItemTile);
                if (x > 2)
                {
                    x = 0;
                    y++;
                }
            }
            else
            {
                ItemStatsPanel.SetActive(false);
            }
        }
    }

    private void ClearPhoneTiles()
    {
        // Count is read once and children are destroyed at the end of the frame, so indexes stay
        // valid inside the loop.
        int childCount = PhoneObject.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Destroy(PhoneObject.transform.GetChild(i).gameObject);
        }
        itemTiles.Clear();
    }

    /// <summary>
    /// If the player consumes an item
    /// </summary>
    /// <param name="name"></param>
    public void HandleButtonClick(string name)
    {

        // Rebuilds only if the item manager reports a successful consume.
        if (playerController.GetComponent<ItemManager>().ConsumeItem(name))
        {
            ClearPhoneTiles();
            this.BuildPhoneTiles();
            if (itemTiles.Count > 0)
            {
                this.Selected = Mathf.Clamp(Selected, 0, itemTiles.Count - 1);
                SelectButton(itemTiles[Selected]);
            }
            else
            {
                ItemStatsPanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Find Sprite in Items Collection directory 
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private Sprite FindSpriteInItemsCollection(string name)
    {
        // Returns the first item with a matching name, or null when none matches.
        foreach (var item in itemsCollection.items)
        {
            if (item.name == name)
            {
                return item.sprite;
            }
        }
        return null;
    }

    /// <summary>
    /// Get the item with the defined name
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private Item GetItemFromItemsCollection(string name)
    {
        // Returns null when the name is not in the collection, which callers then dereference.
        foreach (var item in itemsCollection.items)
        {
            if (item.name == name)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Analytics handle 
    /// </summary>
    /// <param name="CustomEventName"></param>
    /// <param name="CustomEventKey"></param>
    /// <param name="CustomEventValue"></param>
    private void HandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue)
    {
        if (onHandleAnalytics != null)
            onHandleAnalytics(CustomEventName, CustomEventKey, CustomEventValue);
    }
}
