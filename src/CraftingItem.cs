/*
 * Makes a world object the player can work on by standing still inside its trigger: a tap or a
 * hold of the Interact input (Harvest for crops) starts an extraction. The extraction checks the
 * required tool and plays the matching player action. Once enough health is used up, it spawns
 * pickups and skill points, then the object is destroyed, deactivated or kept. A 0.1 s coroutine
 * polls the hold timer while the player is in range, and OnTriggerStay2D restarts it after it
 * stops. Static events tie all instances together: touching one item resets every other item's
 * extraction state and drives a shared on-screen marker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;
using static CraftingParent;
using static PickableItem;

public class CraftingItem : MonoBehaviour
{
    public string CraftingItemName;

    [Header("Marker Information")]
    public bool isHold = false;
    public float holdTime=1.5f;

    [Header("Extractable Item Information")]
    public GameObject[] ExtractedItems;
    /// <summary>
    /// Copies spawned of each prefab in ExtractedItems, so two prefabs with a value of 3 give six
    /// pickups.
    /// </summary>
    public int numberOfExtractedItems;
    
    private PlayerController playerController;
    private ItemManager itemManager;
    /// <summary>
    /// True while the player is in range and may extract; the polling coroutine re-arms itself only
    /// while this is set.
    /// </summary>
    private bool needsExtraction;
    private GameObject parent;
    /// <summary>
    /// Counts down from holdTime in 0.1 s steps while the input is held in hold mode.
    /// </summary>
    private float holdTimeTracker;
    /// <summary>
    /// Starting health, copied into _HealthLocal in Start and by ReSpawnItem.
    /// </summary>
    public int Health = 0;

    /// <summary>
    /// Remaining health, reduced by healthPerItemUsed on each completed action; extraction happens
    /// at zero or below, so with Health 3 and healthPerItemUsed 1 the third action extracts.
    /// </summary>
    public int _HealthLocal;
    /// <summary>
    /// Tool name checked against the player's inventory; an empty string needs no tool and finishes
    /// the action straight away.
    /// </summary>
    public string ItemRequired;
    private bool isCraftingItem;
    /// <summary>
    /// Guards ExtractItems against spawning twice; cleared in OnEnable and, for infinite items,
    /// right after spawning.
    /// </summary>
    private bool isExtracting;
    private bool isInTouch;
    private bool isFruitOrVegetable;
    /// <summary>
    /// Blocks further hold-triggered extractions while a chop is playing.
    /// </summary>
    private bool isPerformingSomething;
    private bool isMarkerActive;
    private bool achievementTracked;
    private bool hasReachedStage3;
    public int healthPerItemUsed;
    public bool shouldIdentifyParent;
    /// <summary>
    /// Extracts on every completed action regardless of health and keeps the player's touch so the
    /// action can repeat.
    /// </summary>
    public bool isInfinite;
    public bool ShouldNotLoadHealthFromSave;

    [Header("Skill Points for this Item")]
    public List<ExtractedSkillPoints> extractedSkillPoints;

    [Header("Shader Changer")]
    public bool ShouldChangeMaterial = false;
    public SpriteRenderer spriteRenderer;
    public Material DefaultMaterial;
    public Material SelectedMaterial;


    /// <summary>
    /// Each instance owns its own action set, enabled only while the player is inside this item's
    /// trigger.
    /// </summary>
    PlayerInputActions playerInputActions;

    AchievementTracker achievementTracker;

    private void Awake()
    {
        playerInputActions=new PlayerInputActions();
    }
    private void Start()
    {
        holdTimeTracker = holdTime;
        _HealthLocal = Health;
        achievementTracked = false;
        achievementTracker=FindObjectOfType<AchievementTracker>();
        playerController = FindObjectOfType<PlayerController>();
        if (playerController != null) { itemManager = playerController.GetComponent<ItemManager>(); }
        // Crops are recognised by a FruitsAndVegetablesManager; they listen to Harvest instead of
        // Interact and keep extraction armed when the tool is missing.
        if (GetComponent<FruitsAndVegetablesManager>() != null) { isFruitOrVegetable=true;  }


        
        if (!isFruitOrVegetable)
        {   
            playerInputActions.CraftingItem.Interact.started += Interact_started;
            playerInputActions.CraftingItem.Interact.canceled += Interact_canceled;
        }
        else
        {
            playerInputActions.CraftingItem.Harvest.started += Interact_started;
            playerInputActions.CraftingItem.Harvest.canceled += Interact_canceled;
        }
        // Static event, so every CraftingItem that has run Start hears each trigger enter, and the
        // handler clears this item's extraction state.
        onMarkerEnableFromCraftingItem += CraftingItem_onMarkerEnableFromCraftingItem;
    }

    private void CraftingItem_onMarkerEnableFromCraftingItem()
    {
        ResetExtractionInfo();
    }

    private void Harvest_performed(InputAction.CallbackContext obj)
    {
        StartExtraction();
    }

    private void Interact_canceled(InputAction.CallbackContext obj)
    {
        // Release also clears the performing flag, so a chop's block ends as soon as the button is
        // let go.
        isPerformingSomething = false;
        if (needsExtraction)
        {
            isCraftingItem = false;
            // In hold mode, release only rearms the timer, so a short press does nothing; in tap
            // mode, the release itself triggers extraction.
            if (isHold)
            {
                holdTimeTracker= holdTime;
            }
            else
            {
                Debug.Log("[CRAFTINGITEM] INTERACTION CANCELLED: StartExtraction() CALLED");
                StartExtraction();
                holdTimeTracker = holdTime;
            }
        }
    }

    private void Interact_started(InputAction.CallbackContext obj)
    {
        if(needsExtraction)
        {
            // Restarts the countdown on each press, so a hold must last the full holdTime without
            // a break.
            holdTimeTracker = holdTime;
            isCraftingItem=true;
        }
    }

    private IEnumerator UpdateViaCoroutineUpdate()
    {
        // One polling tick every 0.1 s, matching the step subtracted below; with holdTime 1.5 the
        // tracker drops below zero after about 15 or 16 ticks, roughly 1.5 to 1.6 s of holding.
        yield return new WaitForSeconds(0.1f);
        if (needsExtraction)
        {
            if (isCraftingItem)
            {
                if (isHold)
                {
                    holdTimeTracker -= 0.1f;
                    // While a chop is still playing, the tracker keeps going negative and fires on
                    // the first tick after the flag clears.
                    if (holdTimeTracker < 0 && !isPerformingSomething)
                    {
                        Debug.Log("[CRAFTINGITEM] UPDATE: StartExtraction() CALLED");
                        StartExtraction();
                        holdTimeTracker = holdTime;
                    }
                }
            }
            // Re-arms the tick; once needsExtraction becomes false the chain stops on its own and
            // clears its handle, so OnTriggerStay2D can start it again.
            UpdateViaCoroutine=StartCoroutine(UpdateViaCoroutineUpdate());
        }
        else
        {
            UpdateViaCoroutine = null;
        }
        
    }

    /// <summary>
    /// Handle of the running polling chain; null when none runs, which OnTriggerStay2D checks
    /// before starting another.
    /// </summary>
    Coroutine UpdateViaCoroutine;
    private void StartExtraction()
    {
        Debug.Log("isInTouch: "+isInTouch);
        if (!isInTouch)
        {
            return;
        }
        // Moving cancels the attempt and stops polling; OnTriggerStay2D rearms both once the speed
        // drops below 0.1.
        if (playerController.GetCurrentSpeed() > 0)
        {
            needsExtraction = false;
            if (UpdateViaCoroutine != null)
            {
                StopCoroutine(UpdateViaCoroutine);
                UpdateViaCoroutine = null;
            }
            return;
        }
        // itemManager stays null from Start when no PlayerController existed then, so it is
        // fetched lazily here.
        if (itemManager == null)
        {
            itemManager = playerController.GetComponent<ItemManager>();
        }
        // An empty ItemRequired skips the inventory check and reaches HandleRequiredItem's empty
        // case, which ends the action at once.
        if (ItemRequired == "" || itemManager.hasItem(ItemRequired))
        {
            HandleRequiredItem(ItemRequired);
            return;
        }
        

        else
        {
            // Missing tool: show the localized notice and drop the touch; crops keep
            // needsExtraction set, so polling continues, but nothing fires until a new trigger
            // enter sets isInTouch.
            StartCoroutine(HandleNotification());
            isInTouch = false;
            if (!isFruitOrVegetable)
            {
                needsExtraction = false;
            }
        }
    }



    /// <summary>
    /// Swaps in the highlight material only when ShouldChangeMaterial is set; HideShader restores
    /// DefaultMaterial under the same condition.
    /// </summary>
    private void ShowShader()
    {
        if (ShouldChangeMaterial)
        {
            spriteRenderer.material= SelectedMaterial;
        }
    }

    private void HideShader()
    {
        if (ShouldChangeMaterial)
        {
            spriteRenderer.material = DefaultMaterial;
        }
    }

    /// <summary>
    /// Marks a crop as fully grown, so trigger enter and exit switch the marker key between Fire3
    /// and Fire1.
    /// </summary>
    public void HandleStage3ForFruitsAndVegetable()
    {
        hasReachedStage3=true;
    }


    /// <summary>
    /// Only items placed on a plot (shouldIdentifyParent) react: the plot is told its crop is gone
    /// and a notice is shown before destruction.
    /// </summary>
    public void HandleDestroyByAttackBird()
    {
        if (shouldIdentifyParent)
        {
            parent.GetComponent<PlowedLandManager>().GrownItemDestroyed();
            FindObjectOfType<AttackBirdManager>().ShowNotificationForDestroy();
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Completes one action: consumes ItemRequired through UseItem and takes healthPerItemUsed from
    /// _HealthLocal. At zero or below, or for infinite items, it spawns drops, reports analytics
    /// and queues the cleanup; it is called directly for items that need no tool.
    /// </summary>
    public void HandleEndExtraction()
    {
        isPerformingSomething = false;
        itemManager.UseItem(ItemRequired,"");
        _HealthLocal -= healthPerItemUsed;
        if (_HealthLocal <= 0 || isInfinite)
        {
            ExtractItems();
            // Analytics and achievements are skipped for items with an empty name; crops report a
            // harvest instead of a destroyed event.
            if (CraftingItemName != "")
            {
                if (GetComponent<FruitsAndVegetablesManager>() == null)
                {
                    HandleAnalytics("CraftingItemEvent", "CraftingItem", CraftingItemName + "-Destroyed");
                }
                else
                {
                    HandleAnalytics("FARMING", "HARVEST", CraftingItemName);
                    if (achievementTracker != null)
                    {
                        achievementTracker.HandleHarvest(CraftingItemName);
                    }
                    
                }
                StartCoroutine(HandleAchievment());
            }
            StartCoroutine(HandlePostExtraction());
        }
    }
    private IEnumerator HandlePostExtraction()
    {
        yield return new WaitForSeconds(0.1f);
        // Plot crops notify their parent and are destroyed; an item under a PropManager is
        // reported and only deactivated; otherwise it is destroyed only if it carries
        // PlacementTableItemDestroy, and is kept if not.
        if (shouldIdentifyParent)
        {
            parent.GetComponent<PlowedLandManager>().GrownItemDestroyed();
            Destroy(gameObject);
        }
        PropManager propManager = gameObject.GetComponentInParent<PropManager>();
        if (propManager != null)
        {
            propManager.PropDied(this);
            gameObject.SetActive(false);
        }
        else
        {
            HandlePlacementTable();
        }

    }

    IEnumerator HandleAchievment()
    {
        // Waits one frame, then counts only items named Tree, at most once per instance.
        yield return null;
        switch (CraftingItemName)
        {
            case "Tree":
                if (!achievementTracked)
                {
                    achievementTracker.HandleTreesCut(1);
                    achievementTracked = true;
                }                
                break;
            default:
                Debug.Log("RV Error -> NOT TRACKING ACHIEVEMENT FOR ITEM [" + CraftingItemName + "]");
                break;
        }
    }

    private void OnEnable()
    {
        // Clears the spawn guard, so an item deactivated by PropManager and later re-enabled can
        // drop items again.
        isExtracting = false;
    }
    private void HandlePlacementTable()
    {
        if (GetComponent<PlacementTableItemDestroy>() != null)
        {
            Destroy(gameObject);
        }
    }

    private void ExtractItems()
    {
        // A second completion before the object is removed spawns nothing.
        if (isExtracting)
        {
            return;
        }
        if (!isInfinite)
        {
            isInTouch = false;
        }

        isExtracting = true;
        foreach (GameObject item in ExtractedItems)
        {
            GenerateExtractableItems(item);
        }
        
        foreach (ExtractedSkillPoints item in extractedSkillPoints)
        {
            GenerateExtractableSkillPoints(item.SkillPointPrefab,item.quantity);
        }

        if (isInfinite)
        {
            isExtracting = false;
        }
    }




    //Marker//
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the player counts, and only while this component is enabled.
        if (collision.CompareTag("Player")&&enabled)
        {
            ShowShader();
            if (hasReachedStage3)
            {
                onMarkerUpdateKey?.Invoke("Fire3",false);
            }
            onMarkerShowNotify?.Invoke(transform, isHold);
            HandleOnTriggerEnter2D();
        }
    }

    private void HandleOnTriggerEnter2D()
    {
        // Raising the shared event first resets every item, this one included, so the assignments
        // below leave only the newly touched item armed.
        onMarkerEnableFromCraftingItem?.Invoke();
        isPerformingSomething = false;
        needsExtraction = true;
        isInTouch = true;
        playerInputActions.CraftingItem.Enable();
        isMarkerActive = true;
        UpdateViaCoroutine = StartCoroutine(UpdateViaCoroutineUpdate());
    }



    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            HideShader();
            onMarkerHideNotify?.Invoke();
            if (hasReachedStage3)
            {
                onMarkerUpdateKey?.Invoke("Fire1", false);
            }
        }

        // Called for every collider that leaves; the helper itself checks for the player and a
        // pending extraction.
        HandleOnTriggerExit2D(collision);
    }

    private void HandleOnTriggerExit2D(Collider2D collision)
    {
        if (collision != null)
        {
            if (needsExtraction)
            {
                if (collision.CompareTag("Player"))
                {
                    isPerformingSomething = false;
                    isInTouch = false;
                    playerInputActions.CraftingItem.Disable();
                    isMarkerActive = false;
                    needsExtraction = false;
                    try
                    {
                        // StopCoroutine is attempted only while the component is enabled, and any
                        // exception is logged and swallowed.
                        if (UpdateViaCoroutine != null && enabled)
                        {
                            StopCoroutine(UpdateViaCoroutine);
                            UpdateViaCoroutine = null;
                        }
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log(e);
                    }
                    
                }
            }
        }
        
    }


    private void OnDisable()
    {
        // Removes the static reset handler that Start attached.
        onMarkerEnableFromCraftingItem -= CraftingItem_onMarkerEnableFromCraftingItem;
    }

    /// <summary>
    /// Re-arms extraction once the player, still touching, slows below 0.1, and restarts polling if
    /// the chain has ended.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (playerController == null)
        {
            playerController = FindObjectOfType<PlayerController>();
        }
        if (isInTouch)
        {
            if (playerController.GetCurrentSpeed() < 0.1f)
            {
                needsExtraction = true;
                if (UpdateViaCoroutine == null)
                {
                    UpdateViaCoroutine=StartCoroutine(UpdateViaCoroutineUpdate());
                }
            }
        }
    }

    /// <summary>
    /// Clears pending extraction and touch for this item; it is called for every item whenever any
    /// item is touched.
    /// </summary>
    public void ResetExtractionInfo()
    {
        if (isMarkerActive)
        {
            isMarkerActive = false;
        }
        needsExtraction = false;
        isInTouch = false;
        isPerformingSomething = false;
    }

    /// <summary>
    /// Calls ResetExtractionInfo on every CraftingItem in the scene.
    /// </summary>
    private void DisableOtherCraftingItems()
    {
        CraftingItem[] craftingItems = FindObjectsOfType<CraftingItem>();
        foreach (CraftingItem item in craftingItems)
        {
            item.ResetExtractionInfo();
        }
    }

    IEnumerator HandleNotification()
    {
        yield return null;
        ConsumtionNotificationManager consumtionNotificationManager = FindObjectOfType<ConsumtionNotificationManager>();
        LocalizedString localizedItemString;
        LocalizedString localizedString;
        string CurrentString;
        Dictionary<string,string> Params;
        string ItemName;
        // The required item's localized name fills the itemname argument of the needs_item entry
        // in MainCityUI.
        localizedItemString = new LocalizedString { TableReference = "ItemsCollection", TableEntryReference = ItemRequired };
        ItemName = localizedItemString.GetLocalizedString();

        localizedString = new LocalizedString { TableReference = "MainCityUI", TableEntryReference = "needs_item" };

        Params = new Dictionary<string, string>{
        { "itemname", ItemName
        }};

        localizedString.Arguments = new object[] { Params };
        CurrentString = localizedString.GetLocalizedString();
        consumtionNotificationManager.ShowNotifications(CurrentString);
    }

    private void GenerateExtractableItems(GameObject prefab)
    {
        for (int i = 0; i < numberOfExtractedItems; i++)
        {
            // Each pickup is offset by up to 0.02 units in x and y, so stacked drops do not sit
            // exactly on top of each other.
            PickableItem pickableItem=Instantiate(prefab, transform.position+new Vector3(Random.Range(-0.02f,0.02f),Random.Range(-0.02f, 0.02f),0),Quaternion.identity).GetComponent<PickableItem>();
            if(pickableItem != null)
            {
                Debug.Log("itemManager.hasSpace: " + itemManager.hasSpace);
                // Pickups learn at spawn whether the inventory had space; a full inventory freezes
                // them through isSpaceFull.
                if (itemManager.hasSpace)
                {
                    pickableItem.isSpaceFull = false;
                    pickableItem.SetHasSpace();
                }
                else
                {
                    pickableItem.isSpaceFull = true;
                }
            }
        }
    }


    private void GenerateExtractableSkillPoints(GameObject prefab,int quantity)
    {
        for (int i = 0; i < quantity; i++)
        {
            Instantiate(prefab, transform.position + new Vector3(Random.Range(-0.02f, 0.02f), Random.Range(-0.02f, 0.02f), 0), Quaternion.identity);
        }
    }

    private void HandleRequiredItem(string item)
    {
        // Tool names map to player actions that receive this object; any other non-empty name does
        // nothing here.
        switch (item)
        {
            case "Pick Axe":
            case "Rusted Pick Axe":
                playerController.PickAxe(gameObject);
                break;
            case "Shovel":
            case "Rusted Shovel":
                playerController.Shovel(gameObject);
                break;
            case "Stone Axe":
            case "Iron Axe":
                {
                    Debug.Log("[CRAFTINGITEM] CHOP");
                    // Chopping blocks new hold triggers for 0.9 s via ResetIsPerformingSomething,
                    // or until the input is released.
                    isPerformingSomething = true;
                    playerController.Chop(gameObject);
                    StartCoroutine(ResetIsPerformingSomething());
                    break;
                }

            case "":
                HandleEndExtraction();
                break;

        }
    }

    private IEnumerator ResetIsPerformingSomething()
    {
        yield return new WaitForSeconds(0.9f);
        isPerformingSomething = false;
    }

    /// <summary>
    /// Stores the plot used by HandleDestroyByAttackBird and HandlePostExtraction when
    /// shouldIdentifyParent is set.
    /// </summary>
    public void ParentTracker(GameObject _parent)
    {
        parent = _parent;
    }
    public void ReSpawnItem()
    {
        _HealthLocal = Health;
    }

    /// <summary>
    /// Replaces the current health with a saved value unless ShouldNotLoadHealthFromSave is set.
    /// </summary>
    public void ReSpawnFromLoad(int HealthFromLoad)
    {
        if (!ShouldNotLoadHealthFromSave)
        {
            _HealthLocal = HealthFromLoad;
        }
        
    }

    public int GetCurrentHealth()
    {
        return _HealthLocal;
    }


    private void HandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue)
    {
        UnityAnalyticsManager unityAnalyticsManager = FindObjectOfType<UnityAnalyticsManager>();
        unityAnalyticsManager.TriggerAnalytics(CustomEventName, CustomEventKey, CustomEventValue);
    }


    /// <summary>
    /// Hides the shared marker and detaches the same input handlers Start attached, choosing
    /// Harvest or Interact by the crop flag.
    /// </summary>
    private void OnDestroy()
    {
        onMarkerHideNotify?.Invoke();
        if (!isFruitOrVegetable) {

            playerInputActions.CraftingItem.Interact.started -= Interact_started;
            playerInputActions.CraftingItem.Interact.canceled -= Interact_canceled;
        }
        else
        {
            playerInputActions.CraftingItem.Harvest.started -= Interact_started;
            playerInputActions.CraftingItem.Harvest.canceled -= Interact_canceled;
        }
    }



    //Marker Events//
    public delegate void OnMarkerEnableFromCraftingItem();
    /// <summary>
    /// Static, so one event serves every instance; the show event passes the transform to follow
    /// and whether the item needs a hold.
    /// </summary>
    public static event OnMarkerEnableFromCraftingItem onMarkerEnableFromCraftingItem;
    public delegate void OnMarkerShowNotify(Transform transformToShowThisOn, bool isHold);
    public static event OnMarkerShowNotify onMarkerShowNotify;
    public delegate void OnMarkerHideNotify();
    public static event OnMarkerHideNotify onMarkerHideNotify;
    public delegate void OnMarkerUpdateKey(string key, bool shouldReset);
    public static event OnMarkerUpdateKey onMarkerUpdateKey;
}

/// <summary>
/// One skill-point drop: the prefab and how many copies ExtractItems spawns.
/// </summary>
[System.Serializable]
public class ExtractedSkillPoints
{
    public GameObject SkillPointPrefab;
    public int quantity;
}
