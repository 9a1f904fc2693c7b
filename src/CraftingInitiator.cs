/*
 * Runs a crafting station. It lists recipes or fuels on a shared canvas, lets the player pick
 * entries through the Crafting input map, removes the ingredients from an ItemManager and queues
 * copies of the chosen recipes. Each frame it then counts down the head of that queue and spawns
 * its output and skill point prefabs when the time runs out. Instances marked as original do no
 * crafting, while every other instance copies the shared canvas references in Start and drives its
 * own progress bar and optional fuel meter, which follow points in the world. Autonomous stations
 * cook while fueled or when they are workplaces, and non-autonomous ones cook only while the
 * player is in touch, holds Craft and has stamina. Queue contents and the fuel and cook timers can
 * be read through the getters and restored by HandleLoadFromSave.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.UI;

public class CraftingInitiator : MonoBehaviour
{

    /// <summary>
    /// Subscribers get the input key name to show, a reset flag and whether the key is a hold;
    /// UpdateMarkerInfo is the only raiser here and always passes true for the reset flag.
    /// </summary>
    public delegate void OnMarkerUpdateKeyWithHold(string key, bool shouldReset, bool isHold);
    public static event OnMarkerUpdateKeyWithHold onMarkerUpdateKeyWithHold;

    /// <summary>
    /// When true, Start and Update return at once and HandleClose and HideMarkerFromWorkEnd do
    /// nothing, so the instance runs no crafting of its own.
    /// </summary>
    public bool isOriginal;
    public bool isDebug;


    [Header("MultiPage System")]
    public bool isMultiPage;

    /// <summary>
    /// Number of recipes on one page when isMultiPage is set; the page count is the recipe count
    /// divided by this, rounded up. Example: 10 recipes at 4 per page give 3 pages, numbered 0 to 2
    /// in PageNum.
    /// </summary>
    public int ItemsPerPage;
    
    [Header("Crafting Object Info")]
    public string CraftingInitiatorName;
    /// <summary>
    /// An autonomous workplace cooks without fuel, because Update skips the fuel countdown and the
    /// out-of-fuel shutdown for it.
    /// </summary>
    public bool isWorkPlace;
    public Vector3 Offset;
    /// <summary>
    /// When set, HandleEnable reads the ItemManager from AnotherObject instead of from the player,
    /// and each queued recipe also takes one unit from AnotherObject if it is tagged as a timber or
    /// stone stockpile.
    /// </summary>
    public bool ShouldUseItemsFromAnotherObject;
    public GameObject AnotherObject;
    /// <summary>
    /// Gates crafting input: Craft_started only arms crafting while this is true, and
    /// non-autonomous cooking in Update only advances while it is true. StopCrafting clears it
    /// together with the armed flag.
    /// </summary>
    public bool isPlayerInTouch;

    [Space(10f)]
    [Header("Crafting Canvas Info")]
    public GameObject CraftingCanvas;

    public Text CraftingCanvasName;
    public GameObject contentArea;

    public GameObject RecepieItemPrefab;
    public GameObject RecepiePanelPrefab;

    public CraftinngItemListPanelManager craftinngItemListPanelManager;

    public GameObject PageNumPanel;
    public Text PageNumText;


    /// <summary>
    /// Index of the highlighted entry in PanelList, RecepieNames and RecepieCount, which are filled
    /// together; -1 means nothing is highlighted yet.
    /// </summary>
    int selected = -1;
    /// <summary>
    /// Target for scroll.verticalNormalizedPosition, where 1 is the top of the list and 0 the
    /// bottom.
    /// </summary>
    float m_verticalPosition = 1;
    float m_lerpTime;

    [Space(10f)]
    [Header("Crafting Progress Canvas Info")]
    public GameObject CraftingPreinitObject;

    public GameObject ProgressBarCanvas;
    public GameObject ProgressBarSliderPrefab;
    public Vector3 ProgressBarSliderOffset;
    public Transform ProgressBarSliderLocation;
    public GameObject FireProgressBarSliderPrefab;
    public Vector3 FireProgressBarSliderOffset;
    public Transform FireProgressBarSliderLocation;

    [Space(10f)]
    [Header("Recepies")]
    public List<Recepie> recepies;

    [Space(10f)]
    [Header("Fuel Management")]
    public bool doesNeedFuel;
    /// <summary>
    /// Autonomous stations cook on their own in Update once fueled or when they are workplaces;
    /// non-autonomous ones need the player to hold Craft, spend stamina and see hold markers.
    /// </summary>
    public bool isAutonomous;
    public List<Fuel> fuels;
    public Sprite FireSprite;
    public Sprite NoFireSprite;
    public string NonAutonomousAnimationName;
    public SpriteRenderer SpriteRenderOfObject;
    public Sprite NonWorkingSprite;
    public Sprite WorkingSprite;
    /// <summary>
    /// Switches the panel list from recipes to fuels. HandleEnable reads it when building the list
    /// and HandleClose sets it back to false, so it must be set again before each opening that
    /// should show fuels.
    /// </summary>
    public bool isInFuelMode;

    private ItemManager itemManager;

    private bool hasFuel;
    /// <summary>
    /// Seconds of burn left. Update subtracts frame time from it for autonomous non-workplace
    /// stations, and AddFuel adds each fuel's burn time.
    /// </summary>
    public float fuelTime;

    /// <summary>
    /// Denominator for the fuel meter: the burn time added since the fuel last ran out.
    /// </summary>
    private float TotalFuelTime;

    /// <summary>
    /// Queue of recipes waiting to cook, in the order they were added; index 0 is the one counting
    /// down in TimeToCook and is removed once it finishes.
    /// </summary>
    private List<Recepie> CraftingRecepies;

    /// <summary>
    /// Keys of the shown panels, "f:" plus a fuel name or "r:" plus a recipe name; TriggerRecepie
    /// splits on the prefix and UpdateItemDesc compares against it.
    /// </summary>
    private List<string> RecepieNames;

    private List<GameObject> PanelList;
    /// <summary>
    /// Per-panel count of units queued since the list was last built. It only counts up and is
    /// reset whenever the list is rebuilt.
    /// </summary>
    private List<int> RecepieCount;
  

    /// <summary>
    /// True while ProgressBarSlider exists for the current run of the queue. HandleCrafting clears
    /// it and destroys the bar once the queue is empty, and HandlePreCrafting makes a new bar the
    /// next time the queue has items.
    /// </summary>
    private bool isFirstProgressBarCreated;
    private GameObject ProgressBarSlider;
    /// <summary>
    /// Seconds left for the head of CraftingRecepies; loaded from the recipe by
    /// HandleResetTimeToCook and counted down in HandleCrafting.
    /// </summary>
    private float TimeToCook;

    private GameObject FuelMeter;
    private bool hasFuelMeter;

    private PlayerController playerController;

    private bool markerManagerIsHold;
    private bool markerManagerShouldResetIfFull;

    private float arrowKeyTimer;

    private bool isOpen;

    private AudioSource audioSource;

    private int PageNum;

    /// <summary>
    /// Set by HideMarkerFromWorkEnd and cleared by HandleEnable; while set, Craft_started cannot
    /// arm crafting.
    /// </summary>
    private bool isForcedClose;

    public ScrollRect scroll;
    public RectTransform scrollTransform;


    private PlayerInputActions playerInputActions;

    private bool hasStartedCrafting;

    private bool hasFuelForBurning;


    private Camera MainCamera;


    private void Awake()
    {
        // Created in Awake so the action map exists before Start wires its handlers to it.
        playerInputActions = new PlayerInputActions();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Only non-original instances take the shared UI references and go on to set up state and
        // input; an original instance returns here with no subscriptions.
        if(!isOriginal)
        {
            HandleNonOriginal();
        }
        else
        {
            return;
        }

        // A global force close is routed through HandleClose as a forced close; OnDestroy removes
        // this handler again.
        AllCanvasManager.forceCloseAll += AllCanvasManager_forceCloseAll;

        fuelTime = 0f;
        TotalFuelTime= 0f;
        playerController = FindObjectOfType<PlayerController>();

        audioSource = GetComponent<AudioSource>();
        RecepieNames = new List<string>();

        CraftingRecepies = new List<Recepie>();

        MainCamera = Camera.main;

        // Only logs the missing CraftingRecepePanel; setup continues either way.
        if (RecepiePanelPrefab.GetComponent<CraftingRecepePanel>() == null)
        {
            Debug.Log("XK --> ERROR => " + CraftingInitiatorName + " does not have new Recepie Panel");
        }


        // Craft is handled as a hold: started arms crafting and canceled disarms it, while Update
        // does the per-frame work in between.
        playerInputActions.Crafting.Close.performed += Close_performed;
        playerInputActions.Crafting.AddToCraft.performed += AddToCraft_performed;
        playerInputActions.Crafting.Craft.started += Craft_started;
        playerInputActions.Crafting.Craft.canceled += Craft_canceled;
        playerInputActions.Crafting.Select.performed += Select_performed;

        // Runs after MainCamera is set, because the meter is placed at the screen point of
        // FireProgressBarSliderLocation.
        CreateEmptyFuelMeter();    
    }

    private void AllCanvasManager_forceCloseAll()
    {
        HandleClose(true);
    }

    private void Select_performed(InputAction.CallbackContext obj)
    {
        if(isOpen)
        {
            // One Vector2 carries both axes: y moves the highlight and x turns the page, the
            // latter only for paged recipe lists.
            Vector2 vector = obj.ReadValue<Vector2>();
            HandleSelect(vector.y);
            if (isMultiPage && !isInFuelMode)
            {
                HandlePageChange(vector.x);
            }
        }
        
    }

    public void StopCrafting()
    {
        isPlayerInTouch = false;
        hasStartedCrafting = false;
    }

    private void Craft_canceled(InputAction.CallbackContext obj)
    {
        // For a non-autonomous station the first two conditions are always true, so in effect this
        // stops crafting and its sound only when the station is not autonomous and the player is
        // in touch; autonomous stations ignore the release.
        if (!hasFuel || !isAutonomous)
        {
            if(!isWorkPlace || !isAutonomous)
            {
                if (!isAutonomous && isPlayerInTouch)
                {
                    hasStartedCrafting = false;

                    if (audioSource != null)
                    {
                        audioSource.Stop();
                    }
                }
            }
            
        }
    }

    private void Craft_started(InputAction.CallbackContext obj)
    {
        if (isPlayerInTouch && !isForcedClose)
        {
            hasStartedCrafting = true;
        }
    }

    private void AddToCraft_performed(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            // selected stays -1 until something is selected, and is 0 on an empty list, so these
            // checks keep the indexer in range and need the highlighted panel to be the chosen one.
            if (selected != -1 && selected > -1 && selected < PanelList.Count && PanelList[selected] && PanelList[selected].GetComponent<CraftingRecepePanel>().isSelected)
            {
                // The selected key goes to TriggerRecepie, which burns one fuel for "f:" keys and
                // otherwise queues the matching recipe, taking items from the inventory before the
                // count and description refresh.
                TriggerRecepie(RecepieNames[selected]);

                // The shown count goes up by the recipe's output quantity (one for a fuel). Example:
                // queuing a recipe that gives 3 twice shows 6.
                RecepieCount[selected] += isInFuelMode ? 1 : recepies.Find(r => "r:" + r.RecepieName == RecepieNames[selected]).RecepieQuantity;

                PanelList[selected].GetComponent<CraftingRecepePanel>().UpdateCount(RecepieCount[selected]);
                UpdateItemDesc();
            }
        }
        
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        if (isOpen) {
            HandleClose(false);
        }
    }

    void Update()
    {
        if(isOriginal)
        {
            return;
        }
        // The bar and meter sit on a screen-space canvas, so each frame they are moved to the
        // screen point of their world anchors to follow the station as the camera moves.
        if (isFirstProgressBarCreated)
        {
            ProgressBarSlider.transform.position = MainCamera.WorldToScreenPoint(ProgressBarSliderLocation.position);
        }

        if(hasFuelMeter)
        {
            FuelMeter.transform.position = MainCamera.WorldToScreenPoint(FireProgressBarSliderLocation.position);
        }


        // && binds tighter than ||, so this reads as autonomous and either fueled or a workplace.
        // An autonomous non-workplace without fuel matches neither branch, so its queue waits
        // until AddFuel or a load sets hasFuel.
        if(hasFuel && isAutonomous || isWorkPlace && isAutonomous)
        {
            // Workplaces skip the fuel countdown and the meter entirely.
            if (isWorkPlace == false)
            {
                fuelTime -= Time.deltaTime;
                HandleFuelMeter();
            }
            HandlePreCrafting();
            HandleCrafting();

            // Once the burn time runs out, the station switches to its idle sprite, the meter
            // shows the no-fire sprite and the sound stops; the queue keeps its remaining cook
            // time until fuel is added.
            if(!isWorkPlace && fuelTime <= 0f)
            {
                SpriteRenderOfObject.sprite = NonWorkingSprite;
                FuelMeter.GetComponent<CraftingProgress>().UpdateSprite(NoFireSprite);
                hasFuelForBurning = false;
                hasFuel = false;
                if (audioSource != null && audioSource.isPlaying)
                {
                    audioSource.Stop();
                }
            }

        }
        else if(!isAutonomous)
        {
            HandlePreCrafting();
            if (isPlayerInTouch)
            {
                if (hasStartedCrafting)
                {

                    if (playerController == null)
                    {
                        playerController = FindObjectOfType<PlayerController>();
                    }

                    // Crafting advances only while stamina is above zero. Each such frame blocks
                    // the player's attack and, when something is queued, calls ConsumeStamina(1)
                    // once per frame.
                    if (playerController.Stamina > 0)
                    {
                        playerController.BlockAttack();
                        if (CraftingRecepies.Count > 0)
                        {
                            playerController.ConsumeStamina(1);
                        }

                        HandleCrafting();
                    }

                }

                
            }
            else
            {
                // Leaving the station stops the crafting sound, while the queue and its timer stay
                // as they are.
                if (audioSource != null && audioSource.isPlaying)
                {
                    audioSource.Stop();
                }
            }
        }

        

    }

    private void HandlePageChange(float xAxis)
    {
        if (!isOpen || PanelList.Count < 0)
            return;

        // Only a near-full tilt past 0.9 either way counts as a page turn.
        if (xAxis > 0.9f || xAxis < -0.9f)
        {
            int pagenumtemp = PageNum;
            arrowKeyTimer = 0.5f;
            if (xAxis < -0.9f)
            {
                PageNum--;

            }

            if (xAxis > 0.9f)
            {
                PageNum++;
            }
            // Clamping to the page count itself lets the index go one past the last page, which
            // the next check undoes. Example: 10 recipes at 4 per page give 3 pages; pressing
            // right on page 2 gives 3, which fails 3 + 1 > 3 and restores 2, while pressing left
            // on page 0 clamps to 0 and redraws page 0.
            PageNum = Mathf.CeilToInt(Mathf.Clamp(PageNum, 0, Mathf.CeilToInt(((float)recepies.Count) / ((float)ItemsPerPage))));

            if(PageNum + 1 > Mathf.CeilToInt(((float)recepies.Count) / ((float)ItemsPerPage)))
            {
                PageNum = pagenumtemp;
                return;
            }


            // The old panels and the three parallel lists are cleared together so the rebuilt page
            // starts at index 0 in all of them before the first entry is highlighted.
            ClearPanelsFromContentArea();
            PanelList.Clear();
            RecepieNames.Clear();
            RecepieCount.Clear();
            BuildList();
            SelectItemTo(0);
            PageNumText.text = (PageNum + 1).ToString() + " / " + Mathf.CeilToInt(((float)recepies.Count) / ((float)ItemsPerPage)).ToString();
        }
    }

    private void HandleNonOriginal()
    {
        // Finds the scene object carrying CraftingInitiatorOriginal and copies its canvas, list,
        // scroll, description and page references, so the stations share one crafting UI.
        CraftingInitiator craftingInitiator = FindObjectOfType<CraftingInitiatorOriginal>().GetComponent<CraftingInitiator>();

        CraftingCanvas = craftingInitiator.CraftingCanvas;
        CraftingCanvasName = craftingInitiator.CraftingCanvasName;
        contentArea = craftingInitiator.contentArea;
        ProgressBarCanvas = craftingInitiator.ProgressBarCanvas;
        scroll = craftingInitiator.scroll;
        scrollTransform = craftingInitiator.scrollTransform;
        craftinngItemListPanelManager = craftingInitiator.craftinngItemListPanelManager;
        PageNumPanel = craftingInitiator.PageNumPanel;
        PageNumText = craftingInitiator.PageNumText;
    }

    private void TriggerRecepie(string entry)
    {
        //0 is prefix, 1 is the value
        string[] split = entry.Split(':');
        // Keys are built by CreateCraftingButton as a prefix, a colon and a name, so split[1] is
        // the name.
        if(entry.Contains("f:"))//fuel, split[0] = 'f', split[1] = name of fuel
        {
            AddFuel(split[1]);
        }
        else // recepie
        {
            // Each recipe with a matching name is queued, so two recipes sharing a name would both
            // be queued from one press.
            foreach(Recepie recepie in recepies)
            {
                if(recepie.RecepieName == split[1])
                {
                    AddItemsToCraft(recepie);
                }
            }
        }
    }



    private void UpdateMarkerInfo(string key, bool isHold)
    {
        onMarkerUpdateKeyWithHold?.Invoke(key, true, isHold);
    }

    private void UpdateMarkerInfoFromLoad(string key)
    {
    }

    void HandleNotification(string message)
    {
        // Looks up the notification manager in the scene on every call.
        FindObjectOfType<ConsumtionNotificationManager>().ShowNotifications(message);
    }

    void HandleSelect(float yAxis)
    {
        if(!isOpen) { 
            return;
        }
        if (PanelList.Count < 0)
            return;

        if (yAxis > 0.9f || yAxis < -0.9f)
        {
            // The old entry's button is hidden before selected moves, so the previous entry stops
            // showing it.
            if(selected != -1 && PanelList.Count > 0 && PanelList[selected]) {
                PanelList[selected].GetComponent<CraftingRecepePanel>().HideButton();
            }
            // Up (positive y) moves toward index 0 and down moves toward the end, and both are
            // clamped to the list.
            if (yAxis > 0.9f)
            {
                selected--;
                selected = Mathf.CeilToInt(Mathf.Clamp(selected, 0, PanelList.Count - 1));
            }

            if (yAxis < -0.9f)
            {
                selected++;
                selected = Mathf.FloorToInt(Mathf.Clamp(selected, 0, PanelList.Count - 1));
            }

            if(selected > -1 && PanelList.Count > 0 && PanelList[selected]){
                PanelList[selected].GetComponent<CraftingRecepePanel>().ShowButton();
                UpdateItemDesc();
            }

            // Maps the index to a scroll position from 1 at the first entry to 0 at the last.
            // Example: with 5 panels, selected 2 gives 1 - 2 / 4 = 0.5.
            m_verticalPosition = 1 - ((float)selected) / ((float)PanelList.Count - 1);
        }


        // The scroll moves toward m_verticalPosition only when Select fires, since this runs from
        // the input handler rather than from Update.
        scroll.verticalNormalizedPosition = Mathf.Lerp(scroll.verticalNormalizedPosition, m_verticalPosition, Time.deltaTime / m_lerpTime);
    }

    /// <summary>
    /// Sets the highlight without hiding any earlier one; callers use it right after building fresh
    /// panels.
    /// </summary>
    void SelectItemTo(int index)
    {
        selected = index;
        if (selected > -1 && PanelList.Count > 0 && PanelList[selected])
        {
            PanelList[selected].GetComponent<CraftingRecepePanel>().ShowButton();
            UpdateItemDesc();
        }
    }

    /// <summary>
    /// Needs selected to be a valid PanelList index; each caller checks that first.
    /// </summary>
    void UpdateItemDesc()
    {
        CraftingRecepePanel CraftingRecepePanelLocal = PanelList[selected].GetComponent<CraftingRecepePanel>();
        List<Recepie> RecepiesCopy = new List<Recepie>();

        // Only visible recipes are matched. Every listed recipe is visible, because BuildList
        // marks craftable ones visible and shows the others only if they already are.
        foreach (Recepie recepie in recepies)
        {
            if (recepie.isVisible)
            {
                RecepiesCopy.Add(recepie);
            }
        }

        if (isInFuelMode)
        {
            foreach (Fuel fuel in fuels)
            {
                if ("f:" + fuel.FuelName == RecepieNames[selected])
                {
                    craftinngItemListPanelManager.ShowFuelDesc(fuel, FireSprite);
                }
            }
        }
        else
        {
            foreach (Recepie recepie in RecepiesCopy)
            {
                if ("r:" + recepie.RecepieName == RecepieNames[selected])
                {
                    craftinngItemListPanelManager.ResetAndUpdate(recepie, CraftingRecepePanelLocal, itemManager);
                }
            }
        }
        
    }

    void CreateEmptyFuelMeter()
    {
        if (doesNeedFuel)
        {
            if (!isOriginal)
            {
                HandleNonOriginal();
            }
            // Placed at the screen point of its world anchor; Update keeps it there afterwards.
            Vector3 ProgressBarSliderLocationScreen = MainCamera.WorldToScreenPoint(FireProgressBarSliderLocation.position);
            FuelMeter = Instantiate(FireProgressBarSliderPrefab, ProgressBarSliderLocationScreen, Quaternion.identity);
            FuelMeter.transform.SetParent(ProgressBarCanvas.transform, false);
            hasFuelMeter = true;

            fuelTime = 0f;
            // A total of 1 makes the first meter value 0 / 1 = 0 instead of a division by zero.
            TotalFuelTime = 1f;

            FuelMeter.GetComponent<CraftingProgress>().UpdateSlider(fuelTime / TotalFuelTime);
            FuelMeter.GetComponent<CraftingProgress>().UpdateSprite(NoFireSprite);
        }
        
    }

    void HandleFuelMeter()
    {
        // Refreshes only while fuel remains; when it runs out, Update swaps the sprite. The meter
        // is created here when CreateEmptyFuelMeter made none, at the station's position until
        // Update moves it.
        if (fuelTime > 0f)
        {
            if (!hasFuelMeter)
            {
                FuelMeter = Instantiate(FireProgressBarSliderPrefab, transform.position, Quaternion.identity);
                FuelMeter.transform.SetParent(ProgressBarCanvas.transform, false);
                hasFuelMeter = true;
            }

            // Example: two 30 s fuels give a total of 60; after 15 s fuelTime is 45 and the slider
            // shows 0.75.
            FuelMeter.GetComponent<CraftingProgress>().UpdateSlider(fuelTime / TotalFuelTime);
            FuelMeter.GetComponent<CraftingProgress>().UpdateSprite(FireSprite);
        }
    }

    public void HandleInputStart()
    {

        // A positive TimeToCook means something is mid-cook, so the hold key is shown instead of
        // the plain one.
        if(TimeToCook > 0)
        {
            UpdateMarkerInfo("Fire3", true);
        }
        playerInputActions.Crafting.Enable();

    }

    public void HandleInputEnd()
    {
        // Input stays enabled while the canvas is open, so leaving range does not cut off closing
        // or selecting.
        if(!isOpen)
        {
            UpdateMarkerInfo("Fire1", false);
            playerInputActions.Crafting.Disable();
        }
    }

    void HandlePreCrafting() // This function handles Crafting Progress Bar When Received Data
    {
        if (CraftingRecepies.Count > 0)
        {
            // Creates the bar only on the first frame the queue has items, then loads the head's
            // time; later items are loaded by HandleCrafting.
            if (!isFirstProgressBarCreated)
            {
                ProgressBarSlider = CreateProgressBar();
                isFirstProgressBarCreated = true;

                HandleResetTimeToCook();
            }
        }
        
    }

    void HandleCrafting()
    {
        if (CraftingRecepies.Count > 0)
        {
            TimeToCook -= Time.deltaTime;

            
            if(audioSource != null)
            {
                if(!audioSource.isPlaying)
                    audioSource.Play();
            }
            // The bar shows elapsed over total for the head. Example: a 10 s recipe with 4 s left
            // shows (10 - 4) / 10 = 0.6.
            if(TimeToCook > 0)
                ProgressBarSlider.GetComponent<CraftingProgress>().UpdateSlider((CraftingRecepies[0].TimeToCook - TimeToCook) / CraftingRecepies[0].TimeToCook);


            // Overshoot below zero is dropped, because the next item's full time is loaded rather
            // than added.
            if (TimeToCook <= 0f)
            {
                CreateRecepieObject(CraftingRecepies[0]);
                CraftingRecepies.RemoveAt(0);
                if (CraftingRecepies.Count > 0)
                {
                    HandleResetTimeToCook();
                }
            }
        }
        else
        {
            // An empty queue ends the run: the bar is destroyed and the flag cleared so
            // HandlePreCrafting makes a new bar for the next item. Non-autonomous stations also
            // switch back to the plain marker.
            isFirstProgressBarCreated = false;
            Destroy(ProgressBarSlider);
            if (!isAutonomous)
            {
                markerManagerIsHold = false; 
                UpdateMarkerInfo("Fire1", false);
            }
        }
    }


    /// <summary>
    /// Needs a non-empty queue and an existing bar; it resets both the timer and the bar's icon to
    /// the new head.
    /// </summary>
    void HandleResetTimeToCook()
    {
        TimeToCook = CraftingRecepies[0].TimeToCook;
        ProgressBarSlider.GetComponent<CraftingProgress>().UpdateSprite(CraftingRecepies[0].RecepieSprite);
        ProgressBarSlider.GetComponent<CraftingProgress>().UpdateSlider(0f);
    }

    GameObject CreateProgressBar()
    {
        GameObject progressBar = Instantiate(ProgressBarSliderPrefab, transform.position, Quaternion.identity);
        progressBar.transform.SetParent(ProgressBarCanvas.transform, false);

        return progressBar;
    }

    void GetPlayerController()
    {
        if(!playerController)
        {
            playerController = FindObjectOfType<PlayerController>();
        }
    }

    public void HandleEnable()
    {
        // Opening resets the page, the highlight and isForcedClose, and puts the player into
        // dialog mode before the list is built.
        isOpen = true;
        isForcedClose = false;
        PageNum = 0;
        selected = -1;
        GetPlayerController();
        playerController.HandleDialogShowing();
        // Fresh parallel lists; panels from a previous opening were destroyed by HandleClose.
        PanelList = new List<GameObject>();
        RecepieNames = new List<string>();
        RecepieCount = new List<int>();

        // The inventory chosen here is what BuildList, ReCheckItems and ingredient removal use
        // until something reassigns it; AddFuel always switches it to the player's.
        if (ShouldUseItemsFromAnotherObject)
        {
            itemManager = AnotherObject.GetComponent<ItemManager>();
        }
        else
        {
            itemManager = playerController.GetComponent<ItemManager>();
        }

        // The title comes from the CraftingInitiatorNames string table, keyed by
        // CraftingInitiatorName.
        LocalizedString m_localizedCrafting = new LocalizedString("CraftingInitiatorNames", CraftingInitiatorName);
        CraftingCanvasName.text = m_localizedCrafting.GetLocalizedString();
        
        
        BuildList();

        // Content height is 36 units per panel. Example: 5 panels make it 180 units tall.
        scroll.content.GetComponent<RectTransform>().sizeDelta = new Vector2(scroll.content.GetComponent<RectTransform>().rect.width, PanelList.Count * 36);
        m_verticalPosition = 1 - ((float)selected) / ((float)PanelList.Count - 1);

        
        CraftingCanvas.SetActive(true);
        if(PanelList.Count > 0)
        {
            // SelectItemTo(0) is still called on an empty list; its PanelList.Count check shows
            // nothing, though selected becomes 0, which AddToCraft checks against the list.
            selected = 0;
        }
        SelectItemTo(0);

        // BuildList only sets PageNumPanel for recipe lists, so the fuel list hides it here.
        if (isInFuelMode)
        {
            PageNumPanel.SetActive(false);
        }

    }

    public void HandleClose(bool isForce)
    {
        if (!isOriginal)
        {
            MarkerHandler markerHandler = gameObject.GetComponentInParent<MarkerHandler>();
            markerHandler.needsExtraction = !isForce;
            markerHandler.HandleReset();
            CraftingCanvas.SetActive(false);
            CraftingPreinitObject.SetActive(false);
            ClearPanelsFromContentArea();
            isOpen = false;
            // Only a forced close turns the Crafting map off here; after a normal close
            // HandleInputEnd can turn it off, since isOpen is now false.
            if (isForce)
            {
                playerInputActions.Crafting.Disable();
            }
            isInFuelMode = false;
            // The player leaves dialog mode 0.5 s later through EnablePlayer.
            StartCoroutine(EnablePlayer());
        }
        
    }

    public void HideMarkerFromWorkEnd()
    {
        if (!isOriginal)
        {
            // Blocks Craft_started until the next HandleEnable and asks the parent MarkerHandler
            // to disable itself.
            isForcedClose = true;
            gameObject.GetComponentInParent<MarkerHandler>().DisableScript(true);
        }
    }

    void OnDestroy()
    {
        // The bar and meter are children of the shared progress canvas, not of this object, so
        // without these calls they would outlive it.
        if (isFirstProgressBarCreated)
        {
            Destroy(ProgressBarSlider);
        }
        if (hasFuelMeter)
        {
            Destroy(FuelMeter);
        }

        playerInputActions.Crafting.Close.performed -= Close_performed;
        playerInputActions.Crafting.AddToCraft.performed -= AddToCraft_performed;
        playerInputActions.Crafting.Craft.started -= Craft_started;
        playerInputActions.Crafting.Craft.canceled -= Craft_canceled;
        playerInputActions.Crafting.Select.performed -= Select_performed;
        // forceCloseAll is static, so the handler must be removed or the event would keep a
        // reference to this destroyed component.
        AllCanvasManager.forceCloseAll -= AllCanvasManager_forceCloseAll;

    }

    private IEnumerator EnablePlayer()
    {
        yield return new WaitForSeconds(0.5f);
        playerController.HandleDialogHiding();
    }

    public void ClearPanelsFromContentArea()
    {
        int Count = contentArea.transform.childCount;

        // Destroy takes effect at the end of the frame, so the children stay in place and
        // GetChild(i) reaches all of them; panels added later in the same frame lie beyond Count.
        for (int i = 0; i < Count; i++)
        {
            Destroy(contentArea.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Linear search of the scene's ItemsCollection by item name; returns null when nothing
    /// matches.
    /// </summary>
    Item GetItemFromItemsCollection(string name)
    {
        ItemsCollection itemsCollection = FindObjectOfType<ItemsCollection>();


        foreach(Item item in itemsCollection.items)
        {
            if(item.name == name)
            {
                return item;
            }
        }

        return null;
    }

    void BuildList()
    {
        // row starts at 1 so the first panel's offset is 0, and it grows only for panels actually
        // made, keeping row - 1 equal to the panel's index in PanelList.
        int row = 1;
        if (isInFuelMode)//fuel
        {
            foreach(Fuel fuel in fuels)
            {
                // Each fuel gets a panel, disabled when the inventory holds none, and is marked
                // visible so ReCheckItems walks the same entries in the same order.
                int fuelItemIndex = itemManager.GetItemIndex(fuel.FuelName);
                bool isDisabled = !(itemManager.hasItem(fuel.FuelName));
                CreateCraftingButton(fuel.FuelName, fuelItemIndex, fuel.FuelSprite, true, row, isDisabled);
                row++;

                if (!fuel.isVisible)
                {
                    fuel.isVisible = true;
                }
            }

        }
        else //other items
        {
            List<Recepie> RecepieCopyList = new List<Recepie>();
            if (isMultiPage)
            {
                // Takes one page of recipes. Example: page 1 at 4 per page takes indices 4 to 7,
                // stopping at the end of the list.
                for (int j = PageNum * ItemsPerPage; j < PageNum * ItemsPerPage + ItemsPerPage; j++)
                {
                    if(j < recepies.Count)
                    {
                        RecepieCopyList.Add(recepies[j]);
                    }
                }
                PageNumPanel.SetActive(true);
                PageNumText.text = (PageNum + 1).ToString() + " / " + Mathf.CeilToInt(((float)recepies.Count) / ((float)ItemsPerPage)).ToString();
       
            }
            else
            {
                RecepieCopyList = recepies;
                PageNumPanel.SetActive(false);
            }

            foreach (Recepie recepie in RecepieCopyList)
            {
                // uncoveredIngredients counts down once for each ingredient the stock covers in full.
                // At 0 every ingredient is covered and the recipe becomes craftable and visible.
                int uncoveredIngredients = recepie.recepieItems.Length;
                List<RecepieItem> _recepieItems = new List<RecepieItem>();
                foreach (RecepieItem recepieItem in recepie.recepieItems)
                {
                    foreach (LightItem item in itemManager.items)
                    {
                        if (item.name == recepieItem.ItemName && item.quantity >= recepieItem.ItemQuantity)
                        {
                            uncoveredIngredients--;
                            _recepieItems.Add(recepieItem);
                        }
                    }
                }

                // A fully covered recipe gets an enabled panel and stays visible from then on. An
                // uncovered one is listed, disabled, only if it was made visible before, and
                // recipes never made visible stay hidden.
                if (uncoveredIngredients == 0)
                {
                    CreateCraftingButton(_recepieItems, recepie, row, false);
                    if (!recepie.isVisible)
                    {
                        recepie.isVisible = true;
                    }

                    row++;
                }
                else
                {
                    if(recepie.isVisible)
                    {
                        List<RecepieItem> _recepieItemsAlt = new List<RecepieItem>();
                        foreach (RecepieItem recepieItem in recepie.recepieItems)
                        {
                            _recepieItemsAlt.Add(recepieItem);
                        }
                        CreateCraftingButton(_recepieItemsAlt, recepie, row, true);
                        row++;
                    }
                }
            }
        }

        
    }

    // CraftingButton For Fuel
    void CreateCraftingButton(string Name, int Quantity, Sprite sprite, bool isFuel, int row, bool isDisabled)
    {
        // The key is added first, and PanelList and RecepieCount get their entries below, keeping
        // the three lists aligned by index.
        RecepieNames.Add("f:" + Name);
        // Rows step down 35 units each. Example: row 1 gives offset 0, and row 3 gives -70.
        float value = 35f + row * -35f;
        if(isFuel)
        {
            GameObject panelObject = Instantiate(RecepiePanelPrefab);

            CraftingRecepePanel panel = panelObject.GetComponent<CraftingRecepePanel>();

            panel.SetRecepie(sprite, Name);

            if (isDisabled)
            {
                panel.DisableRecipie();
            }

            panelObject.transform.SetParent(contentArea.transform, false);

            panelObject.transform.localPosition += new Vector3(0, value, 0);

            if (selected == row - 1)
            {
                Image _image = panelObject.GetComponent<Image>();
                if (_image != null)
                    _image.color = new Color(255f, 255f, 255f, 39f);
            }
            PanelList.Add(panelObject);
            RecepieCount.Add(0);
        }
        
    }


    // CraftingButton For Recepie
    void CreateCraftingButton(List<RecepieItem> recepieItems, Recepie recepie, int row, bool isDisabled)
    {
        // Same layout as the fuel button, with an "r:" key; the recipe's own sprite and name fill
        // the panel.
        RecepieNames.Add("r:" + recepie.RecepieName);
        float value = 35f + row * -35f;

        GameObject panelObject = Instantiate(RecepiePanelPrefab);

        CraftingRecepePanel panel = panelObject.GetComponent<CraftingRecepePanel>();

        panel.SetRecepie(recepie.RecepieSprite, recepie.RecepieName);

        if (isDisabled)
        {
            panel.DisableRecipie();
        }

        panelObject.transform.SetParent(contentArea.transform, false);

        panelObject.transform.localPosition += new Vector3(0, value, 0);

        PanelList.Add(panelObject);
        RecepieCount.Add(0);
        
    }

    #region AddStuff
    public void AddFuel(string Name)
    {
        SpriteRenderOfObject.sprite = WorkingSprite;
        if (audioSource != null)
        {
            if (!audioSource.isPlaying)
                audioSource.Play();
        }
        hasFuel = true;
        // Fuel is always taken from the player's inventory, whatever
        // ShouldUseItemsFromAnotherObject says.
        itemManager = playerController.GetComponent<ItemManager>();

        // Once the fire is out, the total restarts so the meter measures only the new fuel.
        // Example: 20 s left of 30 plus a 30 s fuel gives 50 / 60, while with none left a 30 s
        // fuel gives 30 / 30.
        if(fuelTime <= 0f)
        {
            TotalFuelTime = 0f;
        }

        foreach (Fuel fuel in fuels)
        {
            if (fuel.FuelName == Name)
            {
                // One unit is burned per press; the notification uses the localized item name from
                // the ItemsCollection table.
                itemManager.RemoveItems(Name, 1);

                LocalizedString tempStr = new LocalizedString("ItemsCollection", fuel.FuelName);
                string itemNameStr = tempStr.GetLocalizedString();
                tempStr = new LocalizedString("MainCityUI", "itemconsume1xmessage");
                var arg = new Dictionary<string, string>();
                arg.Add("itemname",itemNameStr);
                tempStr.Arguments = new object[] { arg };
                HandleNotification(tempStr.GetLocalizedString());
                // Disables panels for fuels the inventory no longer holds.
                ReCheckItems();

                fuelTime += fuel.FuelBurnTime;
                TotalFuelTime += fuel.FuelBurnTime;
                hasFuelForBurning = true;
                FuelMeter.GetComponent<CraftingProgress>().UpdateSprite(FireSprite);
            }
        }
    }

    public void AddItemsToCraft(Recepie recepie)
    {
        // Each ingredient is removed in its full quantity, with one consumption notification per
        // ingredient.
        foreach (RecepieItem item in recepie.recepieItems)
        {
            itemManager.RemoveItems(item.ItemName, item.ItemQuantity);
            LocalizedString tempStr = new LocalizedString("ItemsCollection", item.ItemName);
            string itemNameStr = tempStr.GetLocalizedString();


            tempStr = new LocalizedString("MainCityUI", "itemconsumemessage");
            var arg = new Dictionary<string, string>();
            arg.Add("itemname", item.ItemQuantity.ToString() + " X " + itemNameStr);
            tempStr.Arguments = new object[] { arg };
            HandleNotification(tempStr.GetLocalizedString());
        }

        // The queue gets a new Recepie holding just the fields cooking reads, separate from the
        // configured entry in recepies.
        Recepie queuedRecepie = new Recepie();
        queuedRecepie.RecepieName = recepie.RecepieName;
        queuedRecepie.RecepieQuantity = recepie.RecepieQuantity;
        queuedRecepie.TimeToCook = recepie.TimeToCook;
        queuedRecepie.RecepieSprite = recepie.RecepieSprite;
        queuedRecepie.RecepiePrefab = recepie.RecepiePrefab;
        queuedRecepie.extractedSkillPoints = recepie.extractedSkillPoints;
        CraftingRecepies.Add(queuedRecepie);

        // A stockpile source also loses one unit for each queued recipe, whatever the ingredients
        // were.
        if(ShouldUseItemsFromAnotherObject)
        {
            if(AnotherObject.CompareTag("TimberStockPile"))
            {
                AnotherObject.GetComponent<TimberStockPileManager>().UseTimber(1, false);
            }
            if (AnotherObject.CompareTag("StoneStockPile"))
            {
                AnotherObject.GetComponent<StoneStockPileManager>().UseStone(1, false);
            }
        }

        if (!isAutonomous)
        {
            markerManagerIsHold = true;
            UpdateMarkerInfo("Fire3", true);
        }

        ReCheckItems(); // For Disabling crafting options based on Available recepies
    }


    void ReCheckItems()
    {
        // index counts only visible entries, which after BuildList are exactly the listed ones in
        // the same order, so it matches PanelList positions.
        int index = 0;
        if (isInFuelMode)//fuel
        {
            foreach(Fuel fuel in fuels)
            {
                if (fuel.isVisible)
                {
                    if (!itemManager.hasItem(fuel.FuelName))
                    {
                        DisablePanel(index);
                    }
                    index++;
                }
            }
        }
        else //other items
        {
            List<Recepie> RecepieCopyList = new List<Recepie>();
            if (isMultiPage)
            {
                for (int j = PageNum * ItemsPerPage; j < PageNum * ItemsPerPage + ItemsPerPage; j++)
                {
                    if (j < recepies.Count)
                    {
                        RecepieCopyList.Add(recepies[j]);
                    }
                }
            }
            else
            {
                RecepieCopyList = recepies;
            }

            foreach (Recepie recepie in RecepieCopyList)
            {
                bool isIngredientShort = false;
                if(recepie.isVisible)
                {
                    
                    foreach (RecepieItem recepieItem in recepie.recepieItems)
                    {
                        
                        // An ingredient counts as short when the inventory lacks it or holds less
                        // than the recipe needs; one short ingredient disables the panel.
                        if (itemManager.hasItem(recepieItem.ItemName))
                        {
                            foreach (LightItem item in itemManager.items)
                            {
                                // isIngredientShort true here means an ingredient is short or missing,
                                // so the panel is disabled. Panels are only ever disabled here, never
                                // enabled again.
                                if (item.name == recepieItem.ItemName && item.quantity < recepieItem.ItemQuantity)
                                {
                                    isIngredientShort = true;
                                }
                            }
                        }
                        else
                        {
                            isIngredientShort = true;
                        }

                    }

                    if (isIngredientShort)
                    {
                        DisablePanel(index);
                    }

                    index++;
                }
            }
        }
    }
    #endregion AddStuff

    #region ReEnableAndDisblePanel

    void DisablePanel(int index)
    {
        PanelList[index].GetComponent<CraftingRecepePanel>().DisableRecipie();
    }

    #endregion ReEnableAndDisblePanel

    #region Recepie Creation

    private IEnumerator CreateRecipieObjects(GameObject prefabObj, float timeToWaitForRecipie)
    {
        // Waits, then drops one output at the station plus Offset with a jitter of up to 0.02 each
        // way; when the inventory reports space, the pickup is told so.
        yield return new WaitForSeconds(timeToWaitForRecipie);

      
        GameObject recepieObject = Instantiate(prefabObj, transform.position + Offset + new Vector3(UnityEngine.Random.Range(-0.02f, 0.02f), UnityEngine.Random.Range(-0.02f, 0.02f), 0f), Quaternion.identity);
        if(itemManager.hasSpace) 
        {
            recepieObject.GetComponent<PickableItem>().isSpaceFull = false;
            recepieObject.GetComponent<PickableItem>().SetHasSpace();
        }
    }

    void CreateRecepieObject(Recepie recepie)
    {
        // itemManager is set by HandleEnable or AddFuel; if neither has run, as after a load, the
        // player's manager is used.
        if (itemManager == null)
        {
            itemManager = playerController.GetComponent<ItemManager>();
        }
        // Copies are staggered 0.2 s apart. Example: a quantity of 3 spawns at 0, 0.2 and 0.4 s.
        for (int i = 0; i < recepie.RecepieQuantity; i++)
        {
            StartCoroutine(CreateRecipieObjects(recepie.RecepiePrefab, i * 0.2f));
        }

        // Skill point prefabs spawn at once, quantity times each, with a wider jitter of up to
        // 0.1.
        foreach(ExtractedSkillPoints exPoints in recepie.extractedSkillPoints)
        {

            for (int j = 0; j < exPoints.quantity; j++)
            {
                Instantiate(exPoints.SkillPointPrefab, transform.position + Offset + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), 0f), Quaternion.identity);
            }

        }
    }
    #endregion Recepie Creation


    #region GetItems
    /// <summary>
    /// Position of the first queued entry with the given name, or -1 when none is queued.
    /// </summary>
    int GetCraftingReceipeNum(string name)
    {
        int index = 0;
        foreach(Recepie recepie in CraftingRecepies)
        {
            if(recepie.RecepieName == name)
            {
                return index;
            }

            index++;
        }

        return -1;
    }

    #endregion GetItems

    #region SaveAndLoad
    public void HandleLoadFromSave(float _fuelTime, float _TotalFuelTime, float _TimeToCook, List<CraftingRecepieProfile> craftingRecepieProfiles)
    {
        CraftingRecepies = new List<Recepie>();

        // Rebuilds the queue in saved order by matching names; profiles with no matching recipe
        // are dropped.
        foreach(CraftingRecepieProfile craftingReceipe in craftingRecepieProfiles)
        {
            foreach(Recepie recepie in recepies)
            {
                if(recepie.RecepieName == craftingReceipe.RecepieName)
                {
                    Recepie queuedRecepie = new Recepie();
                    queuedRecepie.RecepieName = recepie.RecepieName;
                    queuedRecepie.RecepieQuantity = recepie.RecepieQuantity;
                    queuedRecepie.TimeToCook = recepie.TimeToCook;
                    queuedRecepie.RecepieSprite = recepie.RecepieSprite;
                    queuedRecepie.RecepiePrefab = recepie.RecepiePrefab;
                    queuedRecepie.extractedSkillPoints = recepie.extractedSkillPoints;
                    CraftingRecepies.Add(queuedRecepie);
                }
            }
        }

        // HandlePreCrafting sets TimeToCook to the head's full time when it makes the bar, so it
        // must run before the saved timers are applied or it would overwrite them.
        HandlePreCrafting();

        fuelTime = _fuelTime;
        TotalFuelTime = _TotalFuelTime;
        TimeToCook = _TimeToCook;
        
        // Example: a saved 4 s left on a 10 s recipe puts the bar at 0.6.
        if (ProgressBarSlider != null) 
            ProgressBarSlider.GetComponent<CraftingProgress>().UpdateSlider((CraftingRecepies[0].TimeToCook - TimeToCook) / CraftingRecepies[0].TimeToCook);

        // Shows the saved fuel level, creating the meter if needed; an empty tank leaves the meter
        // as it is.
        HandleFuelMeter();

        // Relights the station only when fuel time remains.
        if(fuelTime > 0f && TotalFuelTime > 0f)
        {
            SpriteRenderOfObject.sprite = WorkingSprite;
            hasFuel = true;
            if (audioSource != null)
            {
                if (!audioSource.isPlaying)
                    audioSource.Play();
            }
        }
    }

    public void HandleVisibleFromSave()
    {
        // A recipe becomes visible when the item of the same name in ItemsCollection has been
        // researched; none is hidden here.
        foreach(Recepie recepie in recepies)
        {
            Item localItem = GetItemFromItemsCollection(recepie.RecepieName);
            if (localItem != null)
            {
                if (localItem.hasBeenResearched)
                {
                    recepie.isVisible = true;
                }
            }
        }
    }
    #endregion SaveAndLoad


    /// <summary>
    /// Returns the live queue, not a copy, and an empty list when Start has not created it, as on
    /// an original instance.
    /// </summary>
    public List<Recepie> GetCraftingRecepies()
    {
        if (CraftingRecepies != null)
        {
            return CraftingRecepies;
        }
        else
        {
            return new List<Recepie>();
        }

    }      

    /// <summary>
    /// This getter and the two below return the three timers that HandleLoadFromSave takes back.
    /// </summary>
    public float getFuelTime()
    {
        return fuelTime;
    }

    public float getTotalFuelTime()
    {
        return TotalFuelTime;
    }
    public float getTimeToCook()
    {
        return TimeToCook;
    }
}
