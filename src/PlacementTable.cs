/*
 * Runs a placement menu. When enabled, it lists the visible recipes, marks which ones current
 * stock can pay for, and lets the player move a selection arrow, open placement tiles for the
 * chosen recipe, enter delete mode or close. craftableRecepies, itemPanels and Selected share one
 * index, because BuildList makes one panel per craftable recipe in order. Choosing a recipe hands
 * control to the Placement component, which gets a reference back to this table.
 * HandlePlacementComplete then consumes ingredients, hides the tiles and camera, and deactivates
 * the table. PlacementTableSaveManager restores recipe visibility and sets load mode, in which
 * completion consumes nothing and leaves the camera alone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using System;
using UnityEngine.Localization;

public class PlacementTable : MonoBehaviour
{
    public int PlacementTableId;
    public GameObject placement;
    public List<PlacementTableRecepie> placementTableRecepies;

    [Header("Canvas Information")]
    public GameObject PlacementCanvas;
    public GameObject ContentContainer;
    public GameObject ItemPanelPrefab;
    public Text DescriptionText;
    public Sprite UnavailableSprite;
    public Sprite UnsufficientSprite;
    public Image ItemImage;

    public GameObject ContentDescConstainer;
    public GameObject ItemDescPrefab;

    [Header("Selections")]
    public int Selected;
    public string OtherObjectName;

    /// <summary>
    /// True from choosing build or delete until HandlePlacementComplete; while it is set, Close
    /// cancels the placement instead of closing the menu.
    /// </summary>
    private bool readyToShowPlacementTiles;
    private bool isShowingPlacementTiles;
    private PlayerController playerController;

    /// <summary>
    /// True only while the menu is showing; the select, build and delete handlers act only while it
    /// is set.
    /// </summary>
    private bool isOpen = false;
    private List<GameObject> itemPanels;

    /// <summary>
    /// Minimum time in seconds between two selection moves; TimeRemaingToNextButtonPress counts
    /// down from it in Update.
    /// </summary>
    private float ButtonPressDelateTime = 0.5f;
    private float TimeRemaingToNextButtonPress;

    /// <summary>
    /// Set by SetLoadMode. It makes the next HandlePlacementComplete skip consumption and the
    /// camera, and it is cleared at the end of that call.
    /// </summary>
    private bool isInLoad;

    private PlayerInputActions playerInputActions;
    private string ItemToBeBuilt;

    /// <summary>
    /// Holds the visible recipes in placementTableRecepies order, rebuilt on each enable and
    /// cleared on close. Selected indexes this list, not placementTableRecepies.
    /// </summary>
    private List<PlacementTableRecepie> craftableRecepies;

    /// <summary>
    /// Created in Awake because OnEnable, which enables the PlacementTable action map, runs before
    /// Start.
    /// </summary>
    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    // Start is called before the first frame update
    void Start()
    {
        if (PlacementTableId == 0)
        {
            Debug.Log("KV --> Error: Placement Table ID not set.");
        }

        // Handlers are attached once here and detached in OnDestroy. They fire only while the
        // PlacementTable map is enabled, which is from HandleEnableStuff until HandleCanvasClose.
        playerInputActions.PlacementTable.Close.performed += Close_performed;
        playerInputActions.PlacementTable.ShowPlacementTiles.performed += ShowPlacementTiles_performed;
        playerInputActions.PlacementTable.ShowDeleteTiles.performed += ShowDeleteTiles_performed;
        playerInputActions.PlacementTable.Select.performed += Select_performed;
    }

    /// <summary>
    /// Counts the selection delay down; HandleUpDown ignores input until it reaches zero or below.
    /// </summary>
    private void Update()
    {
        if (TimeRemaingToNextButtonPress > 0)
        {
            TimeRemaingToNextButtonPress -= Time.deltaTime;
            return;
        }
    }

    /// <summary>
    /// Only the vertical part of the input is used; horizontal input is ignored.
    /// </summary>
    private void Select_performed(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            Vector2 input = obj.ReadValue<Vector2>();
            HandleUpDown(input.y);
        }
    }

    /// <summary>
    /// Delete mode needs at least one built object on the Placement; otherwise the press does
    /// nothing.
    /// </summary>
    private void ShowDeleteTiles_performed(InputAction.CallbackContext obj)
    {
        if (isOpen && placement.GetComponent<Placement>().builtGameObjects.Count > 0)
        {
            HandleCanvasClose();
            HandleDelete();
        }
    }

    private void ShowPlacementTiles_performed(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            // Only a visible recipe that BuildList marked affordable can be built; anything else
            // plays this object's AudioSource instead.
            if (craftableRecepies[Selected].isVisible == true && 
                                        craftableRecepies[Selected].canBeCrafted == true)
            {
                // The recipe's name is stored rather than its index, because
                // ConvertSelectedCraftableRecepiesToPlacementTableRecepies finds the full-list
                // index by this name.
                ItemToBeBuilt = craftableRecepies[Selected].RecepieName;

                HandleCanvasClose();
                ShowPlacementTilesAndFeatures();
            }
            else
            {
                GetComponent<AudioSource>().Play();
            }
        }
    }

    /// <summary>
    /// During placement or delete mode, Close cancels it. Otherwise, with the menu open, it closes
    /// the menu, restores the player's dialog state and deactivates the table. Both paths set
    /// needsExtraction on the parent MarkerHandler.
    /// </summary>
    private void Close_performed(InputAction.CallbackContext obj)
    {
        if (readyToShowPlacementTiles)
        {
            HandlePlacementComplete(true);
            GetComponentInParent<MarkerHandler>().needsExtraction = true;
        }

        // After a cancel, readyToShowPlacementTiles is false, but isOpen was already cleared when
        // the placement started, so this block does not also run.
        if (isOpen == true && readyToShowPlacementTiles == false)
        {
            GetComponentInParent<MarkerHandler>().needsExtraction = true;
            HandleCanvasClose();

            playerController = FindObjectOfType<PlayerController>();
            playerController.HandleDialogHiding();

            this.gameObject.SetActive(false);
        }
    }

    public void SetLoadMode()
    {
        isInLoad = true;
    }

    /// <summary>
    /// Leaves load mode and deactivates the table at once.
    /// </summary>
    public void UnSetLoadMode()
    {
        isInLoad = false;
        this.gameObject.SetActive(false);
    }

    IEnumerator DisableAfterLoadUnSet()
    {
        yield return null;
        this.gameObject.SetActive(false);
    }


    /// <summary>
    /// A cancel (or the delete mode ending) consumes no materials.
    /// </summary>
    public void HandlePlacementComplete(bool CalledByCancel)
    {
        // Ingredients are taken only for a finished placement outside load mode. An exception
        // there is logged, so the tiles, dialog and camera below are still reset.
        if (isInLoad == false && !CalledByCancel)
        {
            try
            {
                HandleItemConsumption();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        readyToShowPlacementTiles = false;

        Debug.Log("playerController.HandleDialogHiding(); called");
        playerController.HandleDialogHiding();
        // Tiles are hidden in load mode too; only the camera and the delayed deactivation depend
        // on isInLoad.
        placement.GetComponent<Placement>().DisableAllTiles();

        if (isInLoad == false)
        {
            FarmingCameraManager farmingCameraManager = FindObjectOfType<FarmingCameraManager>();
            farmingCameraManager.HideFarmingCamera();
            // A completed placement has already closed (deactivated) this table; the player runs the wait.
            playerController.StartCoroutine(EnableMarkerHandler());
        }

        // Load mode lasts for a single completion.
        isInLoad = false;
    }

    /// <summary>
    /// Waits half a second, then flags the parent MarkerHandler and deactivates the table.
    /// </summary>
    IEnumerator EnableMarkerHandler()
    {
        yield return new WaitForSeconds(0.5f);
        GetComponentInParent<MarkerHandler>().needsExtraction = true;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Removes each ingredient of the recipe being built. The index comes from ItemToBeBuilt; if no
    /// recipe has that name, indexing with -1 throws, and HandlePlacementComplete logs it.
    /// </summary>
    private void HandleItemConsumption()
    {
        playerController = FindObjectOfType<PlayerController>();
        ItemManager itemManager = playerController.GetComponent<ItemManager>();

        int recepieIndex = ConvertSelectedCraftableRecepiesToPlacementTableRecepies(Selected);
        PlacementTableRecepie ptr = placementTableRecepies[recepieIndex];

        foreach (RecepieItem ri in ptr.recepieItems)
        {
            // Logs for a table linked to the timber pile, and stone for one linked to the stone
            // pile, come from the pile alone. Other items are taken from the player's inventory.
            if (ri.ItemName == "Log" && OtherObjectName == "TimberStockPile")
            {
                FindObjectOfType<TimberStockPileManager>().UseTimber(ri.ItemQuantity, true);
                continue;
            }
            if (ri.ItemName == "Stone" && OtherObjectName == "StoneStockPile")
            {
                FindObjectOfType<StoneStockPileManager>().UseStone(ri.ItemQuantity, true);
                continue;
            }
            itemManager.RemoveItems(ri.ItemName, ri.ItemQuantity);
        }
    }

    /// <summary>
    /// Moves the selection one step per accepted press. Input counts only beyond 0.9 in either
    /// direction, and after a move further presses are ignored for ButtonPressDelateTime.
    /// </summary>
    private void HandleUpDown(float yAxis)
    {
        if (TimeRemaingToNextButtonPress > 0)
        {
            return;
        }

        if (yAxis > 0.9f || yAxis < -0.9f)
        {
            if(itemPanels.Count == 0)
            {
                return;
            }

            int OldSelected = Selected;

            TimeRemaingToNextButtonPress = ButtonPressDelateTime;
            // Up lowers the index and down raises it, clamped to the list. With 3 recipes, down at
            // index 2 gives 3, which clamps back to 2, so the arrow stays put.
            if (yAxis > 0.9f) { Selected--; Selected = Mathf.CeilToInt(Mathf.Clamp(Selected, 0, (craftableRecepies.Count-1))); }
            if (yAxis < -0.9f) { Selected++; Selected = Mathf.FloorToInt(Mathf.Clamp(Selected, 0, (craftableRecepies.Count - 1))); }

            

            // The old panel's arrow is hidden for a visible recipe whether it is affordable or
            // not; the two checks cover both values of canBeCrafted.
            if (OldSelected != -1)
            {
                if (craftableRecepies[OldSelected].isVisible == true && craftableRecepies[OldSelected].canBeCrafted == true)
                {
                    PlacementItemPanel PreviousSelectedPlacementItemPanel = itemPanels[OldSelected].GetComponent<PlacementItemPanel>();
                    if (PreviousSelectedPlacementItemPanel != null)
                    {
                        PreviousSelectedPlacementItemPanel.ArrowImage.SetActive(false);
                    }
                }

                if (craftableRecepies[OldSelected].isVisible == true && craftableRecepies[OldSelected].canBeCrafted == false)
                {
                    PlacementItemPanel PreviousSelectedPlacementItemPanel = itemPanels[OldSelected].GetComponent<PlacementItemPanel>();
                    if (PreviousSelectedPlacementItemPanel != null)
                    {
                        PreviousSelectedPlacementItemPanel.ArrowImage.SetActive(false);
                    }
                }
            }
            
            // The new panel gets its arrow, and then the description text, image and ingredient
            // rows follow the selection.
            PlacementItemPanel RecentlySelectedPlacementItemPanel = itemPanels[Selected].GetComponent<PlacementItemPanel>();
            if (RecentlySelectedPlacementItemPanel != null)
            {
                RecentlySelectedPlacementItemPanel.ArrowImage.SetActive(true);
            }

            UpdateDescription();
            ShowItemDescriptions();
        }
    }

    /// <summary>
    /// An empty description shows a placeholder and leaves ItemImage on its previous sprite.
    /// </summary>
    private void UpdateDescription()
    {
        if (craftableRecepies[Selected].Description == "")
        {
            DescriptionText.text = "KV error --> This item needs a description";
            return;
        }

        DescriptionText.text = craftableRecepies[Selected].Description;
        ItemImage.sprite = craftableRecepies[Selected].ItemSprite;
    }

    /// <summary>
    /// Each enable reopens the menu from scratch: the player enters dialog state, and the lists and
    /// panels are rebuilt.
    /// </summary>
    private void OnEnable()
    {
        PlayerHandleShowing();
        HandleEnableStuff();
    }

    private void PlayerHandleShowing()
    {
        playerController = FindObjectOfType<PlayerController>();
        playerController.HandleDialogShowing();
    }

    /// <summary>
    /// Order matters. The craftable list must exist before BuildList makes panels from it, and
    /// panels must exist before the first arrow is shown. Both description calls read
    /// craftableRecepies[Selected], so at least one visible recipe is assumed.
    /// </summary>
    private void HandleEnableStuff()
    {
        itemPanels = new List<GameObject>();
        PlacementCanvas.SetActive(true);

        // The selection restarts at the top each time the menu opens.
        Selected = 0;
        MakeCraftableList();
        BuildList();

        SelectFirstArrow();

        this.isOpen = true;
        playerInputActions.PlacementTable.Enable();

        ShowItemDescriptions();
        UpdateDescription();
    }

    /// <summary>
    /// Keeps only visible recipes, preserving their order.
    /// </summary>
    private void MakeCraftableList()
    {
        craftableRecepies = new List<PlacementTableRecepie>();
        foreach(PlacementTableRecepie ptr in placementTableRecepies)
        {
            if(ptr.isVisible == true)
            {
                craftableRecepies.Add(ptr);
            }
        }

        
    }

    /// <summary>
    /// Tears down the menu: destroys the panels, empties the craftable list, hides the canvas,
    /// stops menu input and deactivates the table. Entering build or delete mode also passes
    /// through here.
    /// </summary>
    public void HandleCanvasClose()
    {
        DestroyItemPanels();
        craftableRecepies.Clear();
        PlacementCanvas.SetActive(false);
        this.isOpen = false;
        playerInputActions.PlacementTable.Disable();
        this.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        playerInputActions.PlacementTable.Close.performed -= Close_performed;
        playerInputActions.PlacementTable.ShowPlacementTiles.performed -= ShowPlacementTiles_performed;
        playerInputActions.PlacementTable.ShowDeleteTiles.performed -= ShowDeleteTiles_performed;
        playerInputActions.PlacementTable.Select.performed -= Select_performed;
    }

    /// <summary>
    /// Destroys every panel GameObject and empties the list, so the next enable starts with no
    /// panels.
    /// </summary>
    private void DestroyItemPanels()
    {
        foreach(GameObject go in itemPanels)
        {
            Destroy(go);
        }
        itemPanels.Clear();
    }

    /// <summary>
    /// Enters delete mode. Tiles are shown with the Placement in delete mode, object 0 preselected
    /// and a back reference to this table, and the farming camera is shown.
    /// </summary>
    private void HandleDelete()
    {
        // Marks a placement in progress, so Close now cancels it.
        this.readyToShowPlacementTiles = true;

        placement.SetActive(true);
        placement.GetComponent<Placement>().EnableAllTiles();
        placement.GetComponent<Placement>().EnterDeleteMode();
        placement.GetComponent<Placement>().SelectedPlacementObject = 0;
        placement.GetComponent<Placement>().placementTable = this.gameObject.GetComponent<PlacementTable>();

        playerController.HandleDialogShowing();

        FarmingCameraManager farmingCameraManager = FindObjectOfType<FarmingCameraManager>();
        farmingCameraManager.ShowFarmingCamera();
    }

    private void ShowPlacementTilesAndFeatures()
    {
        this.readyToShowPlacementTiles = true;
        this.isOpen = false;
        placement.SetActive(true);
        placement.GetComponent<Placement>().EnableAllTiles();
        placement.GetComponent<Placement>().placementTable = this.gameObject.GetComponent<PlacementTable>();

        playerController.HandleDialogShowing();
        // Build mode takes the recipe's index in placementTableRecepies, not its index in the
        // craftable list.
        placement.GetComponent<Placement>().GotoBuildMode(ConvertSelectedCraftableRecepiesToPlacementTableRecepies(Selected));

        //Show Camera
        FarmingCameraManager farmingCameraManager = FindObjectOfType<FarmingCameraManager>();
        farmingCameraManager.ShowFarmingCamera();

    }

    /// <summary>
    /// Returns the index in placementTableRecepies of the first recipe named ItemToBeBuilt, or -1
    /// if none matches. For example, with recipes A, B, C and ItemToBeBuilt B, it returns 1.
    /// </summary>
    private int ConvertSelectedCraftableRecepiesToPlacementTableRecepies(int SelectedNum)
    {
        int index = 0;
        foreach (PlacementTableRecepie ptr in placementTableRecepies)
        {
            if(ptr.RecepieName == ItemToBeBuilt)
            {
                return index;
            }
            index++;
        }

        return -1;
    }

    /// <summary>
    /// Makes one panel per craftable recipe, stacked downward, and records on each recipe whether
    /// current stock covers every ingredient.
    /// </summary>
    private void BuildList()
    {
        
        int i = 0;
        ItemManager itemManager = playerController.GetComponent<ItemManager>();

        foreach (PlacementTableRecepie ptr in craftableRecepies)
        {
            bool canBeCrafted = true;


            // Flags accumulate across ingredients. Logs for a table linked to the timber pile, and
            // stone for one linked to the stone pile, are counted from the pile alone.
            foreach (RecepieItem ri in ptr.recepieItems)
            {
                if(OtherObjectName != "" && ri.ItemName == "Log" && OtherObjectName == "TimberStockPile")
                {
                    TimberStockPileManager timberStockPileManager = FindObjectOfType<TimberStockPileManager>();
                    if (timberStockPileManager.TotalLogs < ri.ItemQuantity)
                    {
                        canBeCrafted = false;
                    }
                    continue;
                }
                if(ri.ItemName == "Stone" && OtherObjectName == "StoneStockPile")
                {
                    if (FindObjectOfType<StoneStockPileManager>().TotalStones < ri.ItemQuantity)
                    {
                        canBeCrafted = false;
                    }
                    continue;
                }
                // Other ingredients come from the player's ItemManager. An item not held at all
                // makes the recipe unaffordable, just like a quantity that is too low.
                if (itemManager.hasItem(ri.ItemName) == true)
                {
                    if (itemManager.GetItemQuantity(ri.ItemName) < ri.ItemQuantity)
                    {
                        canBeCrafted = false;
                    }
                }
                else
                {
                    canBeCrafted = false;
                }
            }

            GameObject itemPanel = Instantiate(ItemPanelPrefab);
            itemPanel.transform.SetParent(ContentContainer.transform, false);
            // Each panel sits 35 units below the previous one: i = 0 gives a y offset of -20, i =
            // 1 gives -55 and i = 2 gives -90. The offset is added to the prefab's position, with
            // x shifted by 10.
            float offset = (i * -35) - 20;
            itemPanel.transform.localPosition += new Vector3(10, offset, 0);

            PlacementItemPanel craftingItemPanel = itemPanel.GetComponent<PlacementItemPanel>();

            // The panel shows each ingredient's sprite and required amount, not what the player
            // has.
            List<PlacementItem> placementItems = new List<PlacementItem>();
            foreach (RecepieItem ri in ptr.recepieItems)
            {
                PlacementItem p = new PlacementItem();
                p.itemImage = ri.ItemSprite;
                p.Quantity = ri.ItemQuantity;
                placementItems.Add(p);
            }

            craftingItemPanel.ItemName = ptr.RecepieName;
            craftingItemPanel.placementItems = placementItems;
            craftingItemPanel.UpdatePlacementItemsInUI();
            itemPanels.Add(itemPanel);

            if (ptr.isVisible == false)
            {
                craftingItemPanel.GetComponent<Image>().sprite = this.UnavailableSprite;
                craftingItemPanel.GetComponent<Image>().color = new Color(255, 255, 255, 1f);
                craftingItemPanel.HandleHidden(true);
            }
            else
            {
                // Unaffordable recipes get the insufficient sprite at half alpha, and their flag
                // is stored for the build handler.
                if (canBeCrafted == false)
                {
                    ptr.canBeCrafted = false;
                    craftingItemPanel.GetComponent<Image>().sprite = this.UnsufficientSprite;
                    craftingItemPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.5f);
                }
            }

            // An affordable recipe is set true here, so a recipe marked false on an earlier
            // opening becomes buildable again once stock suffices.
            if (canBeCrafted == true) { ptr.canBeCrafted = true; }

            i++;
        }
    }

    /// <summary>
    /// Rebuilds the ingredient rows for the selected recipe. Old rows are destroyed first, then one
    /// row per ingredient is placed 50 units below the last, starting at y 75; three rows sit at
    /// 75, 25 and -25.
    /// </summary>
    private void ShowItemDescriptions()
    {
        List<Transform> children = new List<Transform>();

        foreach (Transform child in ContentDescConstainer.transform)
        {
            children.Add(child);
        }

        foreach (Transform child in children)
        {
            Destroy(child.gameObject);
        }

        int i = 0;
        float InitialTopPos = 75;
        float Offset = -50;
        foreach (RecepieItem ri in craftableRecepies[Selected].recepieItems)
        {
            GameObject ItemDesc = Instantiate(ItemDescPrefab);
            ItemDesc.transform.SetParent(ContentDescConstainer.transform, false);
            ItemDesc.transform.localPosition = new Vector3(0, InitialTopPos + (i * Offset), 0);

            playerController = FindObjectOfType<PlayerController>();
            ItemManager itemManager = playerController.GetComponent<ItemManager>();

            // Logs and stone linked to a stock pile are counted from that pile's ItemManager,
            // matching how BuildList and HandleItemConsumption treat them.
            if (ri.ItemName == "Log" && OtherObjectName == "TimberStockPile")
            {
                itemManager = FindObjectOfType<TimberStockPileManager>().GetComponent<ItemManager>();
            }
            if(ri.ItemName == "Stone" && OtherObjectName == "StoneStockPile")
            {
                itemManager = FindObjectOfType<StoneStockPileManager>().GetComponent<ItemManager>();
            }

            ItemDesc.GetComponent<CraftingDescPanel>().UpdateItemForPlacementTable(ri.ItemSprite, ri.ItemName,
                                                                                                ri.ItemQuantity, itemManager);
            i++;
        }
    }

    /// <summary>
    /// Shows the arrow on the panel at Selected, which HandleEnableStuff has just set to 0; with no
    /// panels, no arrow is shown.
    /// </summary>
    private void SelectFirstArrow()
    {
        Debug.Log("itemPanels.Count: " + itemPanels.Count);
        if(itemPanels.Count > 0)
        {
            PlacementItemPanel RecentlySelectedPlacementItemPanel = itemPanels[Selected].GetComponent<PlacementItemPanel>();
            if (RecentlySelectedPlacementItemPanel != null)
            {
                RecentlySelectedPlacementItemPanel.ArrowImage.SetActive(true);
            }
        }
    }
}

/// <summary>
/// One recipe entry. Its name is also the localization key for the panel title, and its visibility
/// is what the save manager stores.
/// </summary>
[Serializable]
public class PlacementTableRecepie
{
    public string RecepieName;
    public string Description;
    public Sprite ItemSprite;
    public bool isVisible;
    /// <summary>
    /// Recomputed by BuildList on every opening and read by the build and selection handlers.
    /// </summary>
    public bool canBeCrafted;
    public List<RecepieItem> recepieItems;
}
