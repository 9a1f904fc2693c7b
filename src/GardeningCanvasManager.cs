/*
 * Runs the seed-planting menu. OnEnable opens it, enables the Gardening input map and tells the
 * player a dialog is showing. BuildPhoneTiles lays out one tile per owned seed that the current
 * plowed land accepts. The Select stick moves through a three-column grid, and Interact or a tile
 * click plants the chosen seed. Planting uses the item from the inventory, grows it on the plowed
 * land, reports analytics and achievements, and closes the menu. ItemTiles and SeedItems are
 * parallel lists indexed by Selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.Localization;

public class GardeningCanvasManager : MonoBehaviour
{
    public GameObject TilesPanelContainer;
    public GameObject itemTiles;
    public GameObject notificationPrefab;
    public GameObject quantityPrefab;
    public GameObject itemImagePrefab;

    /// <summary>
    /// Set through SetPlowedManager; BuildPhoneTiles and HandleItemClick both dereference it.
    /// </summary>
    PlowedLandManager plowedLandManager;

    public Sprite SelectedSprite;
    public Sprite UnSelectedSprite;
    public AudioClip OpenAndCloseSound;
    public AudioClip ErrorSound;

    /// <summary>
    /// Seconds to wait before another stick move is accepted while the stick is held.
    /// </summary>
    public float MaxArrowKeyTime;

    private bool isOpen;
    private float ArrowKeyTimer;
    /// <summary>
    /// Entry i is the tile for SeedItems[i], so both lists must be added to in the same order.
    /// </summary>
    private List<GameObject> ItemTiles;
    private List<SeedItem> SeedItems;
    /// <summary>
    /// Not reset on close, so HandleSelect clamps it against the current list.
    /// </summary>
    private int Selected;

    //Info Panel
    public Text ItemName;
    public Text DaysText;
    public Image Stage1Sprite;
    public Image Stage2Sprite;
    public Image Stage3Sprite;

    //Player Input
    private PlayerInputActions playerInputActions;

    private PlayerController playerController;
    private ItemManager itemManager;
    private AudioSource audioSource;

    public delegate void OnHandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue);
    /// <summary>
    /// Raised with name, key and value for menu open, menu close and sowing events.
    /// </summary>
    public static event OnHandleAnalytics onHandleAnalytics;

    private void Awake()
    {
        // Created in Awake because OnEnable runs before Start on the first activation and enables
        // this map.
        playerInputActions = new PlayerInputActions();
        
    }

    // Start is called before the first frame update
    void Start()
    {
        ArrowKeyTimer = 0;
        Selected = 0;
        playerInputActions.Gardening.Close.performed += Close_performed;
        playerInputActions.Gardening.Interact.performed += Interact_performed;

        playerController = FindObjectOfType<PlayerController>();
        itemManager = playerController.GetComponent<ItemManager>();
        audioSource = GetComponent<AudioSource>();
    }

    private void Interact_performed(InputAction.CallbackContext obj)
    {
        // The Gardening map stays bound after closing, so handlers check isOpen.
        if (isOpen)
        { 
            HandleFire1Key(true);
        }
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            HandleClose();
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (isOpen)
        {
            // The stick is read only after the timer runs out, and HandleInput resets the timer
            // only when a direction passes 0.9, so a resting stick is polled every frame.
            ArrowKeyTimer -= Time.deltaTime;
            if (ArrowKeyTimer <= 0)
            {
                Vector2 input = playerInputActions.Gardening.Select.ReadValue<Vector2>();
                
                HandleInput(input.x, input.y);
            }
        }
    }

    void HandleFire1Key(bool Fire1KeyPressed)
    {
        if (Fire1KeyPressed)
        {
            // With no seeds the selected index has nothing to point at, so an error sound plays
            // instead.
            if (SeedItems.Count == 0)
            {
                HandleAnalytics("FARMING", "SEEDSOWEMPTY", "EMPTY");
                //Play a sound
                var audioSource = GetComponent<AudioSource>();
                audioSource.clip = ErrorSound;
                audioSource.Play();
                return;
            }
            // Resolves the selected seed to the player's own inventory entry and plants it through
            // the same path a tile click uses.
            var playerInventoryIndex = itemManager.GetItemIndex(SeedItems[Selected].ItemName);
            HandleItemClick(itemManager.items[playerInventoryIndex]);
            
        }
    }

    void HandleInput(float x, float y)
    {
        if (ItemTiles.Count <= 0)
            return;

        //X
        if (x < -0.9f || x > 0.9f)
        {
            ArrowKeyTimer = MaxArrowKeyTime;

            int newX = 0;
            if (x > 0.9f)
            {
                newX = Selected + 1;
            }

            if (x < -0.9f)
            {
                newX = Selected - 1;
            }


            //Clamp it
            newX = Mathf.CeilToInt(Mathf.Clamp(newX, 0, SeedItems.Count - 1));
            
            if (newX != Selected)
            {
                // The old tile is reset before Selected changes so that it loses its highlight.
                HandleUnSelect();
                Selected = newX;
                HandleSelect();
            }
        }

        //Y
        if (y < -0.9f || y > 0.9f)
        {
            ArrowKeyTimer = MaxArrowKeyTime;

            int newY = 0;
            if (y > 0.9f)
            {
                // Rows are three tiles wide, so vertical moves step by 3. From 1, down gives 4;
                // with 4 seeds that clamps to 3. Moving up from 1 gives -2, which clamps to 0.
                newY = Selected - 3;
            }

            if (y < -0.9f)
            {
                newY = Selected + 3;
            }
            newY = Mathf.CeilToInt(Mathf.Clamp(newY, 0, SeedItems.Count - 1));

            if (newY != Selected) { 
                HandleUnSelect();
                Selected = newY;
                HandleSelect();
            }
        }
    }



    private void OnEnable()
    {
        HandleAnalytics("FARMING", "MENU", "OPEN");
        if (playerController == null)
        {
            // Start may not have run yet, so the references are fetched here when they are
            // missing.
            playerController = FindObjectOfType<PlayerController>();
        }
        // Paired with HandleDialogHiding in HandleClose.
        playerController.HandleDialogShowing();
        isOpen = true;
        playerInputActions.Gardening.Enable();
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        audioSource.clip = OpenAndCloseSound;
        audioSource.Play();
    }

    void EmptyOutOldTiles()
    {
        // SeedItems is not cleared here; the next BuildPhoneTiles replaces both lists.
        ItemTiles.Clear();
        foreach (Transform child in TilesPanelContainer.transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void BuildPhoneTiles()
    {
        var x = 0;
        var y = 0;

        ItemTiles = new List<GameObject>();
        SeedItems = new List<SeedItem>();

        // Tiles step 56 units across and 59 down. The third seed, at column 2 and row 0, is offset
        // by (112, 0); the fourth, at column 0 and row 1, is offset by (0, -59).
        var xWidth = 40f;
        var yWidth = 43f;
        var splitWidth = 16f;

        if (itemManager == null)
        {
            itemManager = playerController.GetComponent<ItemManager>();
        }
        foreach (LightItem item in itemManager.items)
        {
            // Only items flagged as seeds in the items collection and held with a positive
            // quantity are considered.
            if (GetItemFromItemsCollection(item.name).isSeed && item.quantity > 0)
            {
                //Only build plow packs that work in this zone
                var pass = false;
                // Keeps seeds whose name matches any entry in the plowed land's seedNames.
                foreach (string seedName in plowedLandManager.seedNames)
                {
                    if (seedName == item.name)
                    {
                        pass = true;
                    }
                }
                if (pass)
                {
                    GameObject Tile = Instantiate(itemTiles);
                    Tile.transform.SetParent(TilesPanelContainer.transform, false);
                    Tile.transform.localPosition = Tile.transform.localPosition + new Vector3(x * (xWidth + splitWidth), y * -(yWidth + splitWidth), 0);
                    // Each foreach iteration captures its own item, so every tile plants the seed
                    // it shows.
                    Tile.GetComponent<Button>().onClick.AddListener(() => {
                        HandleItemClick(item);
                    });

                    //Notification
                    GameObject Notification = Instantiate(notificationPrefab);
                    Notification.transform.SetParent(Tile.transform, false);


                    //Seed Image
                    GameObject Thumb = Instantiate(itemImagePrefab);
                    Thumb.transform.SetParent(Tile.transform, false);
                    Thumb.GetComponent<Image>().sprite = GetSeedImage(item.name);

                    //Quantity Text
                    GameObject Quantity = Instantiate(quantityPrefab);
                    // The count label sits inside the notification badge, not directly on the
                    // tile.
                    Quantity.transform.SetParent(Notification.transform, false);
                    Quantity.GetComponent<Text>().text = item.quantity.ToString() ?? "";

                    ItemTiles.Add(Tile);
                    SeedItems.Add(GenerateSeedItem(item.name, item.quantity));

                    x += 1;

                    // Wraps to the next row after three columns.
                    if (x > 2)
                    {
                        x = 0;
                        y += 1;
                    }
                }
            }
        }
        // The stage previews are hidden when there is nothing to show; otherwise the clamped
        // selection is highlighted and described.
        if (SeedItems.Count > 0)
        {
            Stage1Sprite.gameObject.SetActive(true);
            Stage2Sprite.gameObject.SetActive(true);
            Stage3Sprite.gameObject.SetActive(true);
            HandleSelect();
        }
        else
        {
            Stage1Sprite.gameObject.SetActive(false);
            Stage2Sprite.gameObject.SetActive(false);
            Stage3Sprite.gameObject.SetActive(false);
        }
    }

    void HandleSelect()
    {
        // For example, if Selected was left at 4 from an earlier opening and only 2 seeds are
        // listed now, it becomes 1.
        Selected = Mathf.CeilToInt(Mathf.Clamp(Selected, 0, SeedItems.Count - 1));
        ItemTiles[Selected].GetComponent<Image>().sprite = SelectedSprite;

        ItemName.text = SeedItems[Selected].ItemName;

        // The SeedManager on this object supplies the growth days and three stage sprites.
        var seedInfo = GetComponent<SeedManager>().GetSeedInfo(SeedItems[Selected].ItemName);

        // A DaysToGrow of 5 shows as "5 Days".
        DaysText.text = seedInfo.DaysToGrow.ToString() + " Days";
        Stage1Sprite.sprite = seedInfo.Stage1;
        Stage2Sprite.sprite = seedInfo.Stage2;
        Stage3Sprite.sprite = seedInfo.Stage3;
    }

    void HandleUnSelect()
    {
        ItemTiles[Selected].GetComponent<Image>().sprite = UnSelectedSprite;
    }

    private SeedItem GenerateSeedItem(string itemName, int quantity)
    {
        return new SeedItem
        {
            ItemName = itemName,
            Quantity = quantity,
        };
    }

    public Sprite GetSeedImage(string _name)
    {
        var item = GetItemFromItemsCollection(_name);
        return item.sprite;
    }

    void HandleClose()
    {
        HandleAnalytics("FARMING", "MENU", "CLOSE");
        // Destroys the tiles, stops the Gardening input, hides the menu and hands control back to
        // the player.
        EmptyOutOldTiles();
        isOpen = false;
        //Disable...
        playerInputActions.Gardening.Disable();
        gameObject.SetActive(false);
        playerController.HandleDialogHiding();
    }

    private void OnDestroy()
    {
        // Matches the subscriptions made in Start.
        playerInputActions.Gardening.Close.performed -= Close_performed;
        playerInputActions.Gardening.Interact.performed -= Interact_performed;
    }

    public void SetPlowedManager(PlowedLandManager _plowedLandManager)
    {
        plowedLandManager = _plowedLandManager;
    }

    public void HandleItemClick(LightItem item)
    {
        //Remove the item from the inventory
        LocalizedString localizedInventoryString = new LocalizedString { TableReference = "MainCityUI", TableEntryReference = "itemusedmessage" };
        Dictionary<string, string> keyValuesDict = new Dictionary<string, string>();
        keyValuesDict.Add("itemname", item.name);

        localizedInventoryString.Arguments = new object[] { keyValuesDict };

        itemManager.UseItem(item.name, localizedInventoryString.GetLocalizedString());

        //Get info on the seed
        var seedInfo = GetComponent<SeedManager>().GetSeedInfo(item.name);

        //Plant seed
        plowedLandManager.GrowItem(item, seedInfo.DaysToGrow);
        HandleAnalytics("FARMING", "SEEDSOW", item.name);
        //Count farming points
        FindObjectOfType<AchievementTracker>().HandleSeeds(item.name);
        HandleClose();
        gameObject.SetActive(false);
    }

    private Item GetItemFromItemsCollection(string name)
    {
        // A linear search by name; returns null when no item matches.
        ItemsCollection itemsCollection = FindObjectOfType<ItemsCollection>();
        foreach (var item in itemsCollection.items)
        {
            if (item.name == name)
            {
                return item;
            }
        }
        return null;
    }

    void HandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue)
    {
        // Does nothing when no handler is subscribed.
        onHandleAnalytics?.Invoke(CustomEventName , CustomEventKey , CustomEventValue );
    }
}


/// <summary>
/// The seed name and the quantity held when the tiles were built.
/// </summary>
public class SeedItem
{
    public string ItemName;
    public int Quantity;
}
