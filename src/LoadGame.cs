/*
 * Restores a saved game into the running scene. Start builds a per-account save path from the
 * Steam ID and reads the LoadFromSave preference. With 0 it loads the file into the static
 * SaveData.current and applies it. With 2 it skips the file. Any other case, or a missing or empty
 * save, sets the preference to 1 and just finishes building every Placement. Applying a save
 * (HandleLoadedSaveData) sets the player position and then starts many small restore routines,
 * most of them coroutines that wait a frame or a fixed delay before copying saved values into
 * objects found in the scene. The static onPlayerSaveDataLoaded event can also trigger the same
 * apply step, at most once per instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

public class LoadGame : MonoBehaviour
{
    public bool LoadFromSteam;
    public bool LoadGlobalTime;
    public bool LoadItemsCollection;
    public bool LoadPlayerPosition;
    public bool LoadPlayerData;
    public bool LoadNPCCharacterData;
    public bool LoadCastleState;
    public bool LoadPlacementTableState;
    public bool LoadPickableItems;
    public bool LoadBoxStockPileCollection;
    public bool LoadTimberStockPileCollection;
    /// <summary>
    /// Only this flag of the group is read here: HandleLoadedSaveData starts UpdateDemoTime only
    /// when it is true.
    /// </summary>
    public bool LoadDemoTime;

    [Header("Hidden GameObjects")]
    public WorkResultManager workResultManager;

    [Header("Prefabs")]
    public GameObject PickableItemPrefab;

    [Header("FOr performance reasons")]
    public PlacementTableSaveManager[] placementTableSaveManagers;
    /// <summary>
    /// Found in Start. GetItemFromItemsCollection reads it, so item lookups depend on Start having
    /// run first.
    /// </summary>
    private ItemsCollection itemsCollection;
    /// <summary>
    /// Found in Start, and found again on demand in HandleLoadedSaveData and UpdatePlayerItems when
    /// still null, so those paths work even if they run before Start.
    /// </summary>
    private PlayerController playerController;
    /// <summary>
    /// Set only by the event handler, so a second invocation of onPlayerSaveDataLoaded is ignored.
    /// The Start path neither checks nor sets it.
    /// </summary>
    private bool hasDoneProcessingLoadedData;
    /// <summary>
    /// Filled in Start as persistentDataPath + "/saves/" + SteamID + "-Save.save"; empty until
    /// then.
    /// </summary>
    private string SAVE_FILE = "";

    public delegate void OnPlayerSaveDataLoaded();
    /// <summary>
    /// Static, so raising it reaches every LoadGame instance subscribed since its Awake.
    /// </summary>
    public static event OnPlayerSaveDataLoaded onPlayerSaveDataLoaded;

    public delegate void OnPropLoadNotify(PropManagerProfile propManagerProfile);
    /// <summary>
    /// UpdatePropManagers raises this once per saved prop profile. Each subscriber receives every
    /// profile, and this class does no matching itself.
    /// </summary>
    public static event OnPropLoadNotify onPropLoadNotify;

    private void Awake()
    {
        // Subscribing in Awake rather than Start means an invocation that arrives before Start has
        // run is still handled; OnDisable removes it.
        onPlayerSaveDataLoaded += LoadGame_onPlayerSaveDataLoaded;
    }

    private void LoadGame_onPlayerSaveDataLoaded()
    {
        
        // One-shot guard: only the first invocation proceeds.
        if (hasDoneProcessingLoadedData == true)
        {
            return;
        }
        hasDoneProcessingLoadedData = true;
        // A non-null SaveData.current is applied. Otherwise the scene falls back to the no-save
        // state: preference set to 1 and placements finished.
        if (SaveData.current != null)
        {
            HandleLoadedSaveData();
        }
        else
        {
            SystemPlayerDataForPrefs.current.LoadFromSave = 1;
            HidePlacementTableItems();
        }
    }

    // Start is called before the first frame update
    void Start()
    {

        playerController = FindObjectOfType<PlayerController>();
        string id = "";
            // GetSteamID requires Steamworks to be initialised. Using the ID in the file name
            // keeps one save file per account.
            id = SteamUser.GetSteamID().ToString();
        SAVE_FILE = Application.persistentDataPath + "/saves/" + id + "-Save.save";
        itemsCollection = FindObjectOfType<ItemsCollection>();

        // Preference 2 skips reading the file entirely and leaves the preference at 2. Only the
        // placements are finished so they are not left mid-build.
        if (SystemPlayerDataForPrefs.current.LoadFromSave == 2)
        {
            HidePlacementTableItems();
            return;
        }
        Debug.Log("[LOADGAME] : SystemPlayerDataForPrefs.current.LoadFromSave: " + SystemPlayerDataForPrefs.current.LoadFromSave);
        Debug.Log("[LOADGAME] : Has Save File: " + SAVE_FILE);
        // Only preference 0 reads the save from disk; the 1 written in every other branch makes a
        // later HandleLoadedSaveData skip applying.
        if (SystemPlayerDataForPrefs.current.LoadFromSave == 0)
        {
            if (SerializationManager.HasSave(SAVE_FILE))
            {
                // A failed or empty load leaves SaveData.current null, which the next check turns
                // into the no-save fallback.
                SaveData.current = (SaveData)SerializationManager.Load(SAVE_FILE);

                if (SaveData.current != null)
                {
                    HandleLoadedSaveData();
                }
                else
                {
                    SystemPlayerDataForPrefs.current.LoadFromSave = 1;
                    HidePlacementTableItems();
                }
            }
            else
            {
                SystemPlayerDataForPrefs.current.LoadFromSave = 1;
                HidePlacementTableItems();
            }
        }
        else
        {
            SystemPlayerDataForPrefs.current.LoadFromSave = 1;
            HidePlacementTableItems();
        }


        
    }


    public void LoadDataForXBox()
    {

    }

    /// <summary>
    /// Applies SaveData.current to the scene; callers must ensure it is not null. Synchronous
    /// restores run this frame. The coroutines resume a frame later, or after 0.1 s (crafting), 1 s
    /// (props) or 2 s (trunks), so dependent objects have finished their own start-up. Between the
    /// coroutines, no order is guaranteed beyond those waits.
    /// </summary>
    private void HandleLoadedSaveData()
    {
        if (playerController == null)
        {
            playerController = FindObjectOfType<PlayerController>();
        }

        // Preference 1 means no save should be applied, even when data is present.
        if (SystemPlayerDataForPrefs.current.LoadFromSave == 1)
        {
            HidePlacementTableItems();
            return;
        }


        // A save whose isNewBuild is false is not applied. The preference is set to 1 and written
        // through PlayerPrefStorageManager.SavePrefs, and the scene continues as with no save.
        if (SaveData.current.isNewBuild == false)
        {
            SystemPlayerDataForPrefs.current.LoadFromSave = 1;
            FindObjectOfType<PlayerPrefStorageManager>().SavePrefs();
            HidePlacementTableItems();
        }
        else
        {
            // Z is forced to 0; only X and Y are stored.
            playerController.gameObject.transform.position = new Vector3(SaveData.current.posX, SaveData.current.posY, 0);
            // UpdateGlobalTime runs before any coroutine resumes, so the restored day state is in
            // place when the deferred restores run.
            UpdateGlobalTime();
            StartCoroutine(UpdateItemsCollection());
            StartCoroutine(UpdatePlayerItems());
            StartCoroutine(UpdateCharacterData());
            StartCoroutine(UpdateCastlePillars());
            StartCoroutine(UpdatePropManagers());
            StartCoroutine(UpdatePlacementTable());
            // Not a coroutine itself, but it starts one per item, so the items still appear a
            // frame later.
            UpdatePickableItems();
            StartCoroutine(UpdateWorkRatings());
            StartCoroutine(UpdateBoxStockPileCollection());
            StartCoroutine(UpdateDialogManagers());
            StartCoroutine(UpdateTimberStockPile());
            StartCoroutine(UpdateStoneStockPile());

            if (LoadDemoTime == true)
            {
                StartCoroutine(UpdateDemoTime());
            }
            StartCoroutine(UpdateTaskList());
            UpdateQuestTracker();
            StartCoroutine(UpdateWorkingPlaceProfile());

            UpdateBasementInfo();
            UpdateSecretGlassCase();

            LoadChurchTableInfo();

            LoadEggCartonProfiles();
            LoadCatInfo();
            UpdateFoodStallDoneState();
            StartCoroutine(LoadEggDeposited());
            LoadAchievmentInfo();

            LoadUnlockSystemInfo();
            LoadHardwareShopInfo();

            LoadNPCNotifierProfiles();

            // Finishes building every Placement this frame. UpdatePlacementTable later restarts
            // building on saved placements, re-placing objects one or more frames afterwards.
            HidePlacementTableItems();

            StartCoroutine(LoadCraftingInitiatorProfiles());
            StartCoroutine(LoadStudyTableProfiles());
            StartCoroutine(UpdateTrunkItems());
        }
    }

    /// <summary>
    /// Copies the recipe list of entry 0's table onto entry 3's table, so both hold the same value.
    /// It runs at the end of UpdatePlacementTable, after visibility has been applied to every
    /// table.
    /// </summary>
    private void HandlePostLoadSync()
    {
        PlacementTable placementTable = placementTableSaveManagers[0].placementTable;
        PlacementTable registeringTable = placementTableSaveManagers[3].placementTable;
            registeringTable.placementTableRecepies = placementTable.placementTableRecepies;
    }

    


    /// <summary>
    /// Matches saved profiles to the notifier's pictures by saveId. Pictures without a profile keep
    /// their scene values, and when saveIds repeat in the save the last matching profile wins.
    /// </summary>
    private void LoadNPCNotifierProfiles()
    {
        if (SaveData.current.nPCNotifierProfiles != null)
        {
            NPCNotifier notifier = FindObjectOfType<NPCNotifier>();
            foreach (NPCNotifierProfile profile in SaveData.current.nPCNotifierProfiles)
            {
                foreach (NPCPic npcPic in notifier.nPCPics)
                {
                    if (npcPic.saveId == profile.saveId)
                    {
                        npcPic.isVisible = profile.isVisible;
                        npcPic.hasShownToday = profile.hasShownToday;
                    }
                }
            }
        }
    }
    

    private void LoadHardwareShopInfo()
    {
        HardwareShopTutorialManager hardwareShopTutorialManager = FindObjectOfType<HardwareShopTutorialManager>();
        // Unity's bool conversion treats a missing or destroyed manager as false, so the flag is
        // skipped when no such manager exists.
        if (hardwareShopTutorialManager)
        {
            hardwareShopTutorialManager.hasShownAlready = SaveData.current.hardwareShopTutorialManagerHasShownAlready;
        }
        
    }

    /// <summary>
    /// Pairs profiles with handlers by position, not by id, so FindObjectsOfType must return
    /// handlers in the order they were saved. The save must not hold more profiles than there are
    /// handlers. Empty names still advance the index: profiles [A, "", B] reach handlers 0 and 2,
    /// and handler 1 is untouched.
    /// </summary>
    IEnumerator LoadStudyTableProfiles()
    {
        yield return null;
        if (SaveData.current.studyTableProfiles != null)
        {
            StudyTableHandler[] studyTableHandlers = FindObjectsOfType<StudyTableHandler>();
            
            int count = 0;
            foreach (StudyTableProfile studyTableProfile in SaveData.current.studyTableProfiles)
            {
                if (studyTableProfile.ItemName != "" && studyTableProfile.ItemName != null)
                {
                    studyTableHandlers[count].HandleResearchFromLoad(studyTableProfile.ResearchTime, studyTableProfile.ItemName);
                }
                count++;

            }
        }
    }

    /// <summary>
    /// Waits 0.1 s, then matches initiators to saved profiles by CraftingInitiatorName.
    /// HandleVisibleFromSave is called on every initiator, matched or not, but only when the save
    /// has a profile list.
    /// </summary>
    IEnumerator LoadCraftingInitiatorProfiles()
    {
        yield return new WaitForSeconds(0.1f);
        if (SaveData.current.craftingInitiatorProfiles != null)
        {
            foreach (CraftingInitiator craftingInitiator in FindObjectsOfType<CraftingInitiator>())
            {
                foreach (CraftingInitiatorProfile craftingInitiatorProfile in SaveData.current.craftingInitiatorProfiles)
                {
                    if (craftingInitiator.CraftingInitiatorName == craftingInitiatorProfile.CraftingInitiatorName)
                    {
                        craftingInitiator.HandleLoadFromSave(craftingInitiatorProfile.fuelTime, craftingInitiatorProfile.TotalFuelTime,
                            craftingInitiatorProfile.TimeToCook, craftingInitiatorProfile.craftingRecepieProfiles);
                    }
                }

                craftingInitiator.HandleVisibleFromSave();
            }
        }
    }



    /// <summary>
    /// Matches at two levels: list by UnlockCategoryName, then item by NameToShow. Only isUnlocked
    /// is restored, and unmatched items keep their scene value.
    /// </summary>
    private void LoadUnlockSystemInfo()
    {
        if (SaveData.current.unlockItemProfiles != null)
        {
            List<UnlockItemList> unlockItemLists = FindObjectOfType<AllCanvasManager>().GetUnlockSystemCanvas().GetComponent<UnlockSystemManager>().unlockItemLists;

            foreach (UnlockItemList unlockItemCollection in unlockItemLists)
            {
                string unlockItemCollectionName = unlockItemCollection.UnlockItemCollectionName;

                foreach (UnlockItemProfile unlockItemProfile in SaveData.current.unlockItemProfiles)
                {
                    if (unlockItemCollectionName == unlockItemProfile.UnlockCategoryName)
                    {
                        foreach (UnlockItem unlockItem in unlockItemCollection.unlockItems)
                        {
                            if (unlockItem.NameToShow == unlockItemProfile.UnlockItemName)
                            {
                                unlockItem.isUnlocked = unlockItemProfile.isUnlocked;
                            }

                        }
                    }
                }
            }
        }
    }
    

    /// <summary>
    /// Copies every saved counter onto the scene's AchievementTracker. The whole block is skipped
    /// when the save has no achievement profile, leaving the tracker's scene values.
    /// </summary>
    private void LoadAchievmentInfo()
    {
        if (SaveData.current.acheivementProfile != null)
        {
            AchievementTracker achievementTracker = FindObjectOfType<AchievementTracker>();
            achievementTracker.TreesCut = SaveData.current.acheivementProfile.TreesCut;
            achievementTracker.Logs = SaveData.current.acheivementProfile.Logs;
            achievementTracker.Stones = SaveData.current.acheivementProfile.Stones;
            achievementTracker.CatFeeding = SaveData.current.acheivementProfile.CatFeeding;
            achievementTracker.TalkedToMayor = SaveData.current.acheivementProfile.TalkedToMayor;
            achievementTracker.TalkedToLibrarian = SaveData.current.acheivementProfile.TalkedToLibrarian;
            achievementTracker.TalkedToFarmer = SaveData.current.acheivementProfile.TalkedToFarmer;
            achievementTracker.TalkedToWitch = SaveData.current.acheivementProfile.TalkedToWitch;
            achievementTracker.TalkedToButcher = SaveData.current.acheivementProfile.TalkedToButcher;
            achievementTracker.FishCaught = SaveData.current.acheivementProfile.FishCaught;
            achievementTracker.BloodSucking = SaveData.current.acheivementProfile.BloodSucking;
            achievementTracker.ChickenThrowing = SaveData.current.acheivementProfile.ChickenThrowing;
            achievementTracker.TotalBoxesSubmitted = SaveData.current.acheivementProfile.TotalBoxesSubmitted;
            achievementTracker.SermonsCount = SaveData.current.acheivementProfile.SermonsCount;
            achievementTracker.TotalMoneyEarned = SaveData.current.acheivementProfile.TotalMoneyEarned;
            achievementTracker.SendToCity = SaveData.current.acheivementProfile.SendToCity;
            achievementTracker.EggCartons = SaveData.current.acheivementProfile.EggCartons;
            achievementTracker.TotalSeedsSown = SaveData.current.acheivementProfile.TotalSeedsSown;
            achievementTracker.OnionSeeds = SaveData.current.acheivementProfile.OnionSeeds;
            achievementTracker.WheatSeeds = SaveData.current.acheivementProfile.WheatSeeds;
            achievementTracker.GrapeSeeds = SaveData.current.acheivementProfile.GrapeSeeds;
            achievementTracker.CarrotSeeds = SaveData.current.acheivementProfile.CarrotSeeds;
            achievementTracker.RadishSeeds = SaveData.current.acheivementProfile.RadishSeeds;
            achievementTracker.WatermelonSeeds = SaveData.current.acheivementProfile.WatermelonSeeds;
            achievementTracker.PumpkinSeeds = SaveData.current.acheivementProfile.PumpkinSeeds;
            achievementTracker.CabbageSeeds = SaveData.current.acheivementProfile.CabbageSeeds;
            achievementTracker.TotalCropsHarvested = SaveData.current.acheivementProfile.TotalCropsHarvested;
            achievementTracker.Onion = SaveData.current.acheivementProfile.Onion;
            achievementTracker.Wheat = SaveData.current.acheivementProfile.Wheat;
            achievementTracker.Grapes = SaveData.current.acheivementProfile.Grapes;
            achievementTracker.Carrot = SaveData.current.acheivementProfile.Carrot;
            achievementTracker.Radish = SaveData.current.acheivementProfile.Radish;
            achievementTracker.Watermelon = SaveData.current.acheivementProfile.Watermelon;
            achievementTracker.Pumpkin = SaveData.current.acheivementProfile.Pumpkin;
            achievementTracker.Cabbage = SaveData.current.acheivementProfile.Cabbage;
            achievementTracker.TimesWorkedAtGarage = SaveData.current.acheivementProfile.TimesWorkedAtGarage;
            achievementTracker.TimesWorkedAtCoffeeShop = SaveData.current.acheivementProfile.TimesWorkedAtCoffeeShop;
            achievementTracker.TimesWorkedAtRestaurant = SaveData.current.acheivementProfile.TimesWorkedAtRestaurant;
            achievementTracker.CustomersServed = SaveData.current.acheivementProfile.CustomersServed;
            achievementTracker.TimesBroculaGot3StarRatingAtCoffeeShop = SaveData.current.acheivementProfile.TimesBroculaGot3StarRatingAtCoffeeShop;
            achievementTracker.TimesBroculaGot3StarRatingAtGarage = SaveData.current.acheivementProfile.TimesBroculaGot3StarRatingAtGarage;
            achievementTracker.TimesBroculaGot3StarRatingAtRestaurant = SaveData.current.acheivementProfile.TimesBroculaGot3StarRatingAtRestaurant;
            achievementTracker.TimesBroculaGot5StarRatingAtCoffeeShop = SaveData.current.acheivementProfile.TimesBroculaGot5StarRatingAtCoffeeShop;
            achievementTracker.TimesBroculaGot5StarRatingAtGarage = SaveData.current.acheivementProfile.TimesBroculaGot5StarRatingAtGarage;
            achievementTracker.TimesBroculaGot5StarRatingAtRestaurant = SaveData.current.acheivementProfile.TimesBroculaGot5StarRatingAtRestaurant;
            achievementTracker.TotalMoneyEarnedFromGarage = SaveData.current.acheivementProfile.TotalMoneyEarnedFromGarage;
            achievementTracker.TotalMoneyEarnedFromCoffeeShop = SaveData.current.acheivementProfile.TotalMoneyEarnedFromCoffeeShop;
            achievementTracker.TotalMoneyEarnedFromRestaurant = SaveData.current.acheivementProfile.TotalMoneyEarnedFromRestaurant;
        }
    }

    private void LoadEggCartonProfiles()
    {
        if (SaveData.current.eggCartonStockPileProfile != null)
        {
            EggCartonStockPileCollection eggCartonStockPileCollection = FindObjectOfType<EggCartonStockPileCollection>();
            // The totals are passed straight to UpdateSprite, which sets the visible stock pile
            // from them.
            eggCartonStockPileCollection.UpdateSprite(SaveData.current.eggCartonStockPileProfile.TotalEggCartons, SaveData.current.eggCartonStockPileProfile.AlreadySubmitted);
        }
    }

    /// <summary>
    /// Spawns as many chickens as there are saved profiles, then looks up every ChickenManager in
    /// the scene, spawned or pre-existing. Each one whose ChickenId matches a profile gets that
    /// profile's position and egg-laying timer.
    /// </summary>
    private void LoadFromChickenProfiles(EggSpawner eggSpawner)
    {
        if (SaveData.current.chickenProfiles != null)
        {
            int totalChickenNumber = SaveData.current.chickenProfiles.Count;
            eggSpawner.SpawnChicken(totalChickenNumber, false);
            ChickenManager[] chickenManagers = FindObjectsOfType<ChickenManager>();

            foreach (ChickenProfile chickenProfile in SaveData.current.chickenProfiles)
            {
                foreach (ChickenManager chickenManager in chickenManagers)
                {
                    if (chickenManager.ChickenId == chickenProfile.ChickenId)
                    {
                        chickenManager.gameObject.transform.position = new Vector3(chickenProfile.ChickenPositionX, chickenProfile.ChickenPositionY, chickenProfile.ChickenPositionZ);
                        chickenManager.SetCurrentTimeToLayEggs(chickenProfile.CurrentTimeToLayEggs);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs a frame after the apply step. A saved count of 0 leaves the spawner's current EggCount
    /// as it is, and chickens are restored only when a spawner exists.
    /// </summary>
    IEnumerator LoadEggDeposited()
    {
        yield return null;
        EggSpawner eggSpawner = FindObjectOfType<EggSpawner>();
        if (eggSpawner != null)
        {
            if (SaveData.current.EggDeposited != 0)
            {
                eggSpawner.EggCount = SaveData.current.EggDeposited;
            }

            LoadFromChickenProfiles(eggSpawner);
        }
        
    }

    private void UpdateFoodStallDoneState()
    {
        // NumTimesWorked is always overwritten, including with 0.
        FoodStallManager foodStallManager = FindObjectOfType<FoodStallTracker>().foodStallManager;
        foodStallManager.NumTimesWorked = SaveData.current.FoodStallNumTimesWorked;
        // The done flag is restored only when set; otherwise the stall keeps its scene default.
        if (SaveData.current.FoodStallDoneForTheDay == true)
        {
            foodStallManager.isDoneForTheDay = SaveData.current.FoodStallDoneForTheDay;
        }
    }

    /// <summary>
    /// Without a cat profile the CatPetting object is not touched at all.
    /// </summary>
    private void LoadCatInfo()
    {
        if (SaveData.current.catProfile == null)
        {
            return;
        }

        CatPetting catPetting = FindObjectOfType<CatPetting>();
        catPetting.LoveMeter = SaveData.current.catProfile.LoveMeter;
        catPetting.TimesAlreadyFed = SaveData.current.catProfile.TimesAlreadyFed;
        catPetting.SetCurrentTimeToFeed(SaveData.current.catProfile.CurrentTimeToFeed);
    }

    /// <summary>
    /// Totals are assigned first, then UpdateAllCakeAndJuice is called, so the refresh sees the
    /// restored counts.
    /// </summary>
    void LoadChurchTableInfo()
    {
        if (SaveData.current.giftTableProfile == null)
        {
            return;
        }

        GiftTableManager giftTableManager = FindObjectOfType<GiftTableManager>();
        giftTableManager.TotalCakes = SaveData.current.giftTableProfile.TotalCakes;
        giftTableManager.TotalJuice = SaveData.current.giftTableProfile.TotalJuice;

        giftTableManager.UpdateAllCakeAndJuice();

    }

    /// <summary>
    /// Restores the book deposit first and the basement door second. A missing book profile returns
    /// before the door, so the door is restored only when both profiles exist.
    /// </summary>
    private void UpdateBasementInfo()
    {
        if (SaveData.current.bookDepositHandlerProfile == null)
        {
            return;
        }

        BookDepositTracker bookDepositTracker = FindObjectOfType<BookDepositTracker>();


        bookDepositTracker.booksDepositHandler.Selected = SaveData.current.bookDepositHandlerProfile.selected;
        bookDepositTracker.booksDepositHandler.hasItemsToSubmit = SaveData.current.bookDepositHandlerProfile.hasItemsToSubmit;


        if (SaveData.current.basementDoorProfile == null)
        {
            return;
        }




        BasementDoorManager basementDoorManager = FindObjectOfType<BasementDoorManager>();
        basementDoorManager.isOpen = SaveData.current.basementDoorProfile.isOpen;
        // The door state is assigned before UpdateBasementDoor so the update sees the saved value.
        basementDoorManager.UpdateBasementDoor();


    }

    private void UpdateSecretGlassCase()
    {
        if (SaveData.current.secretGlassCaseProfile == null)
        {
            return;
        }

        BookPickUpManager bookPickUpManager = FindObjectOfType<BookPickUpManager>();
        bookPickUpManager.hasBook = SaveData.current.secretGlassCaseProfile.hasBook;
        // hasBook is assigned before LoadFromSave, which reads the restored value.
        bookPickUpManager.LoadFromSave();
    }

    IEnumerator UpdateTrunkItems()
    {
        // Waits 2 seconds before matching trunks. Each trunk whose SaveId matches a profile takes
        // that profile's item list.
        yield return new WaitForSeconds(2);
        TrunkItemsCanvasManager[] trunkItemsCanvasManagers = FindObjectsOfType<TrunkItemsCanvasManager>();

        foreach (TrunkItemsProfile trunkItemsProfile in SaveData.current.trunkItemsProfiles)
        {
            foreach (TrunkItemsCanvasManager trunkItemsCanvasManager in trunkItemsCanvasManagers)
            {
                if (trunkItemsProfile.SaveId == trunkItemsCanvasManager.SaveId)
                {
                    trunkItemsCanvasManager.TrunkItems = trunkItemsProfile.TrunkItems;
                }
            }
        }


    }

    /// <summary>
    /// Matches by Name and restores the unlock, can-work-again and times-worked values. Places
    /// without a profile keep their scene values.
    /// </summary>
    IEnumerator UpdateWorkingPlaceProfile()
    {

        yield return null;
        if(SaveData.current.workingPlaceProfiles != null)
        {
            WorkManager workManager = FindObjectOfType<WorkManager>();

            foreach (WorkingPlaceProfile workingPlaceProfile in SaveData.current.workingPlaceProfiles)
            {
                foreach (WorkingPlace workingPlace in workManager.workingPlace)
                {
                    if (workingPlace.Name == workingPlaceProfile.Name)
                    {
                        workingPlace.isUnlocked = workingPlaceProfile.isUnlocked;
                        workingPlace.canWorkAgain = workingPlaceProfile.canWorkAgain;
                        workingPlace.TimesWorked = workingPlaceProfile.TimesWorked;

                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies three saved lists by position into the tracker's arrays, so each saved list must not
    /// be longer than its array. Only the first list skips null entries.
    /// </summary>
    private void UpdateQuestTracker()
    {
        QuestTracker tracker = FindObjectOfType<QuestTracker>();

        int i = 0;
        foreach (ActiveObjects gmActivity in SaveData.current.QuestGameObjects)
        {
            if (tracker.GameObjects[i] != null)
            {
                tracker.GameObjects[i].SetActive(gmActivity.isActive);
            }

            i++;
        }

        i = 0;
        foreach (ActiveObjects gmActivity in SaveData.current.QuestMarkerHandlers)
        {
            tracker.markerHandlers[i].enabled = gmActivity.isActive;
            i++;
        }

        i = 0;
        foreach (ActiveObjects arrowActivity in SaveData.current.TargetArrowEnablers)
        {
            tracker.arrowTargets[i].isEnabled = arrowActivity.isActive;
            i++;
        }

        if (SaveData.current.dumpsterTrackers != null)
        {
            // The dumpster list is replaced wholesale, and only when the save has one.
            tracker.dumpsterTrackers = SaveData.current.dumpsterTrackers;
        }

    }


    /// <summary>
    /// Matches tasks by id. The task panel is refreshed only when the save has task profiles, after
    /// all flags are set.
    /// </summary>
    IEnumerator UpdateTaskList()
    {
        yield return null;
        if (SaveData.current.singleTaskProfiles != null)
        {
            List<SingleTask> singleTasks = FindObjectOfType<TaskManager>().singleTasks;

            foreach (SingleTask singleTask in singleTasks)
            {
                foreach (SingleTaskProfile singleTaskProfile in SaveData.current.singleTaskProfiles)
                {
                    if (singleTask.id == singleTaskProfile.id)
                    {
                        singleTask.isDone = singleTaskProfile.isDone;
                        singleTask.isVisible = singleTaskProfile.isVisible;
                        singleTask.isTracked = singleTaskProfile.isTracked;
                    }
                }


            }

            TaskPanelManager taskPanelManager = FindObjectOfType<TaskPanelManager>();
            taskPanelManager.UpdateTaskList();
        }
    }

    /// <summary>
    /// The stock pile's ItemManager is rebuilt to hold exactly one "Log" entry. For example, a
    /// saved count of 12 gives TotalLogs 12 and items [{Log, 12}], and a count of 0 still leaves
    /// one entry with quantity 0.
    /// </summary>
    IEnumerator UpdateTimberStockPile()
    {

        yield return null;
        TimberStockPileManager timberStockPileManager = FindObjectOfType<TimberStockPileManager>();
        timberStockPileManager.TotalLogs = SaveData.current.TimberStockLogsCount;

        ItemManager manager = timberStockPileManager.GetComponent<ItemManager>();
        manager.items = new List<LightItem>();
        LightItem lightItem = new LightItem { name = "Log", quantity = SaveData.current.TimberStockLogsCount };
        manager.items.Add(lightItem);


        timberStockPileManager.ShowUpdatedSprite();
    }

    /// <summary>
    /// Same single-entry rebuild as the timber pile, with one "Stone" entry whose quantity is the
    /// saved StoneStockLogsCount.
    /// </summary>
    IEnumerator UpdateStoneStockPile()
    {

        yield return null;
        StoneStockPileManager stoneStockPileManager = FindObjectOfType<StoneStockPileManager>();
        stoneStockPileManager.TotalStones = SaveData.current.StoneStockLogsCount;

        ItemManager manager = stoneStockPileManager.GetComponent<ItemManager>();
        manager.items = new List<LightItem>();
        LightItem lightItem = new LightItem { name = "Stone", quantity = SaveData.current.StoneStockLogsCount };
        manager.items.Add(lightItem);


        stoneStockPileManager.ShowUpdatedSprite();
    }

    /// <summary>
    /// Only started when LoadDemoTime is set; a scene without a DemoTimeManager is left unchanged.
    /// </summary>
    IEnumerator UpdateDemoTime()
    {
        yield return null;

        DemoTimeManager demoTimeManager = FindObjectOfType<DemoTimeManager>();

        if (demoTimeManager != null)
        {
            demoTimeManager.TotalMinutes = SaveData.current.DemoTotalTime;
            demoTimeManager.ShowUpdatedTimeOnCanvas();
        }
        
    }

    /// <summary>
    /// Matches dialog managers by NPCName and restores only the quest dialog number.
    /// </summary>
    IEnumerator UpdateDialogManagers()
    {
        yield return null;

        if (SaveData.current.dialogManagerProfiles != null)
        {
            List<DialogManager> dialogManagers = FindObjectOfType<DialogManagerCollection>().dialogManagers;

            foreach (DialogManagerProfile dialogManagerProfile in SaveData.current.dialogManagerProfiles)
            {
                foreach (DialogManager dialogManager in dialogManagers)
                {
                    if (dialogManager.NPCName == dialogManagerProfile.NPCName)
                    {
                        dialogManager.CurrentQuestDialogNumber = dialogManagerProfile.CurrentQuestDialogNumber;
                    }
                }
            }
        }


    }

    /// <summary>
    /// Passes the saved totals and per-pile profiles to BoxStockPileCollection.LoadFromSave, which
    /// does the distribution.
    /// </summary>
    IEnumerator UpdateBoxStockPileCollection()
    {
        yield return null;

        if (SaveData.current.boxStockPileCollection != null)
        {
            int totalBoxes = SaveData.current.boxStockPileCollection.TotalBoxes;
            int AlreadySubmitted = SaveData.current.boxStockPileCollection.AlreadySubmitted;
            FindObjectOfType<BoxStockPileCollection>().LoadFromSave(totalBoxes, SaveData.current.boxStockPileCollection.boxStockPileManagerProfiles, AlreadySubmitted);
        }
    }

    /// <summary>
    /// Started from UpdatePlayerItems, so it runs one frame after the player inventory is restored.
    /// </summary>
    IEnumerator UpdateSkillPoints()
    {
        yield return null;

        PointsPanelManager pointsPanelManager = FindObjectOfType<PointsPanelManager>();
        pointsPanelManager.BluePoints = SaveData.current.skillPointsProfile.BluePoints;
        pointsPanelManager.RedPoints = SaveData.current.skillPointsProfile.RedPoints;
        pointsPanelManager.GreenPoints = SaveData.current.skillPointsProfile.GreenPoints;

        pointsPanelManager.UpdatePoints();

    }

    /// <summary>
    /// Matches items by name. GetItemFromItemsCollection returns null when a name is absent, so
    /// every saved name must exist in the collection.
    /// </summary>
    IEnumerator UpdateItemsCollection()
    {
        yield return null;


        List<ItemCollectionsProfile> itemCollectionsProfiles = SaveData.current.itemCollectionsProfiles;

        if (itemCollectionsProfiles != null)
        {

            foreach (ItemCollectionsProfile itemCollectionsProfile in itemCollectionsProfiles)
            {
                Item item = GetItemFromItemsCollection(itemCollectionsProfile.name);
                item.hasBeenResearched = itemCollectionsProfile.hasBeenResearched;
                item.isHiddenByBuy = itemCollectionsProfile.isHiddenByBuy;

            }
        }


    }

    /// <summary>
    /// Castle pillars are restored only when the save also has upgrade profiles. Each pillar's
    /// state is set before UpdateCastleTo, which is handed the restored value.
    /// </summary>
    IEnumerator UpdateCastlePillars()
    {
        yield return null;

        if (SaveData.current.upgrageManagerProfiles != null)
        {
            List<UpgrageManagerProfile> upgrageManagerProfiles = SaveData.current.upgrageManagerProfiles;

            if (SaveData.current.castleUpdaterProfiles != null)
            {
                CastleUpdater[] castleUpdaters = FindObjectsOfType<CastleUpdater>();

                foreach (CastleUpdaterProfile castleUpdaterProfile in SaveData.current.castleUpdaterProfiles)
                {
                    foreach (CastleUpdater castleUpdater in castleUpdaters)
                    {
                        if (castleUpdater.SaveId == castleUpdaterProfile.id)
                        {
                            castleUpdater.CastleSelectedState = castleUpdaterProfile.selected;
                            castleUpdater.UpdateCastleTo(castleUpdater.CastleSelectedState);
                        }
                    }
                }
            }


            // Each upgrade tracker whose SaveId matches takes the saved level and then redraws its
            // sprite.
            UpgradeTracker[] upgradeTrackers = FindObjectsOfType<UpgradeTracker>();

            foreach (UpgradeTracker upgradeTracker in upgradeTrackers)
            {
                foreach (UpgrageManagerProfile upgrageManagerProfile in upgrageManagerProfiles)
                {
                    if (upgrageManagerProfile.id == upgradeTracker.SaveId)
                    {
                        upgradeTracker.CurrentLevel = upgrageManagerProfile.CurrentLevel;
                        upgradeTracker.UpdateSprite();
                    }

                }
            }
        }
    }

    /// <summary>
    /// The inventory list is cleared in place and refilled from the save only when the save has
    /// item profiles. Money, health and stamina are applied either way, and ForceUpdateOnCanvas
    /// runs last so the display shows all restored values.
    /// </summary>
    IEnumerator UpdatePlayerItems()
    {
        yield return null;

        List<ItemManagerProfile> itemManagerProfiles = SaveData.current.itemManagerProfiles;

        if (playerController == null)
        {
            playerController = FindObjectOfType<PlayerController>();
        }

        if (itemManagerProfiles != null)
        {
            List<LightItem> playerItems = playerController.GetComponent<ItemManager>().items;
            playerItems.Clear();
            foreach (ItemManagerProfile itemManagerProfile in itemManagerProfiles)
            {
                LightItem item = new LightItem
                {
                    name = itemManagerProfile.name,
                    quantity = itemManagerProfile.quantity,
                    currentHealth = itemManagerProfile.currentHealth

                };

                playerItems.Add(item);
            }
        }

        StartCoroutine(UpdateSkillPoints());
        playerController.Money = SaveData.current.Money;
        playerController.Health = SaveData.current.Health;
        playerController.Stamina = SaveData.current.Stamina;
        playerController.ForceUpdateOnCanvas();
    }

    /// <summary>
    /// Matches characters by SaveId and starts a further coroutine for each match, so character
    /// data lands two frames after the apply step. Every listed character needs a
    /// CharacterDataManager component.
    /// </summary>
    IEnumerator UpdateCharacterData()
    {
        yield return null;
        List<CharacterController> characters = FindObjectOfType<CharacterListManager>().characterControllers;
        List<CharacterDataProfile> characterDataProfiles = SaveData.current.characterDataProfiles;

        if (characterDataProfiles != null)
        {
            foreach (CharacterDataProfile characterDataProfile in characterDataProfiles)
            {
                foreach (CharacterController character in characters)
                {
                    CharacterDataManager characterDataManager = character.GetComponent<CharacterDataManager>();
                    if (characterDataManager.SaveId == characterDataProfile.SaveID)
                    {
                        // The try covers only the StartCoroutine call. SetCharacterData's body
                        // runs after its first yield, outside this block.
                        try
                        {
                            StartCoroutine(SetCharacterData(characterDataManager, characterDataProfile));
                        }
                        catch (System.Exception ex)
                        {
                            Debug.LogError(ex);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Defers the actual data set by one more frame.
    /// </summary>
    IEnumerator SetCharacterData(CharacterDataManager characterDataManager, CharacterDataProfile characterDataProfile)
    {
        yield return null;
        characterDataManager.SetCharacterData(characterDataProfile.characterData);
    }

    /// <summary>
    /// With no saved table profiles, placements are finished and nothing else runs. Otherwise each
    /// table's visibility comes from the profile whose id matches its PlacementTableId.
    /// UnSetLoadMode is called on every table, matched or not.
    /// </summary>
    IEnumerator UpdatePlacementTable()
    {
        yield return null;

        if (SaveData.current.placementTableProfiles == null)
        {
            HidePlacementTableItems();
            yield break;
        }

        foreach (PlacementTableSaveManager placementTableSaveManager in placementTableSaveManagers)
        {
            foreach (PlacementTableProfile placementTableProfile in SaveData.current.placementTableProfiles)
            {

                if (placementTableProfile.id == placementTableSaveManager.placementTable.PlacementTableId)
                {
                    placementTableSaveManager.SetRecepiesToSave(placementTableProfile.isVisible);
                }

            }

            placementTableSaveManager.placementTable.UnSetLoadMode();
        }

        // Placement items are re-placed a frame later. HandlePostLoadSync runs immediately, after
        // visibility is set on all tables.
        StartCoroutine(UpdatePlacementTableItems());
        HandlePostLoadSync();
    }

    /// <summary>
    /// Calls FinishBuilding on every Placement in the scene. It is used as the common finishing
    /// step whenever a save is skipped or absent.
    /// </summary>
    private void HidePlacementTableItems()
    {
        Placement[] placements = FindObjectsOfType<Placement>();
        foreach (Placement placement in placements)
        {
            placement.FinishBuilding();

        }
    }

    /// <summary>
    /// For every placement with a saved profile of the same PlacementId, starts a coroutine that
    /// clears default objects and rebuilds from the save.
    /// </summary>
    IEnumerator UpdatePlacementTableItems()
    {
        yield return null;


        if (SaveData.current.placementProfiles != null)
        {
            Placement[] placements = FindObjectsOfType<Placement>();
            foreach (Placement placement in placements)
            {

                foreach (PlacementProfile placementProfile in SaveData.current.placementProfiles)
                {

                    if (placement.PlacementId == placementProfile.PlacementId)
                    {
                        StartCoroutine(RemoveDefaultPlacementBuiltObjects(placementProfile, placement));
                    }
                }

            }
        }
    }

    /// <summary>
    /// Built objects with index -1 are scene defaults. Each is kept only if some saved profile has
    /// the same X, Y, Height and Width; all others are destroyed and removed before the saved
    /// objects are placed.
    /// </summary>
    IEnumerator RemoveDefaultPlacementBuiltObjects(PlacementProfile placementProfile, Placement placement)
    {
        yield return null;


        List<int> builtObjectsIndexToRemove = new List<int>();
        int i = 0;
        //get objects to remove
        foreach (BuiltGameObject builtGameObject in placement.builtGameObjects)
        {

            if (builtGameObject.index == -1)
            {
                //Check for an existing profile
                bool hasThisProfile = false;
                foreach (BuiltGameObjectProfile builtGameObjectProfile in placementProfile.builtGameObjectProfile)
                {
                    if (
                        builtGameObject.X == builtGameObjectProfile.X &&
                        builtGameObject.Y == builtGameObjectProfile.Y &&
                        builtGameObject.Height == builtGameObjectProfile.Height &&
                        builtGameObject.Width == builtGameObjectProfile.Width)
                    {
                        hasThisProfile = true;
                    }
                }

                if (!hasThisProfile)
                {
                    builtObjectsIndexToRemove.Add(i);
                }
            }

            i++;
        }

        // The collected indices rise, and each RemoveAt shifts later entries down by one, so the
        // offset i corrects them. For example, [1, 3, 4] becomes RemoveAt(1), RemoveAt(2),
        // RemoveAt(2).
        i = 0;
        foreach (int item in builtObjectsIndexToRemove)
        {
            Destroy(placement.builtGameObjects[item - i].gm);
            placement.builtGameObjects.RemoveAt(item - i);
            i++;
        }

        PlaceBuiltObjectsFromSave(placementProfile, placement);
    }



    /// <summary>
    /// Rebuilds saved objects between StartBuilding and FinishBuilding after the tiles are
    /// initialised. A profile whose "X,Y" was already built is skipped without advancing i. Of the
    /// remaining profiles, only the one whose count i equals cursorIndex is handled. On a garden
    /// placement, a garden object moves the cursor by 4: profiles 0..5 at distinct positions build
    /// 0 and 4 and pass over 1-3 and 5.
    /// </summary>
    void PlaceBuiltObjectsFromSave(PlacementProfile placementProfile, Placement placement)
    {
        placement.InitializePlacementTiles();
        placement.StartBuilding();

        int cursorIndex = 0;
        int i = 0;
        List<string> xAndYPositions = new List<string>();
        foreach (BuiltGameObjectProfile builtGameObjectProfile in placementProfile.builtGameObjectProfile)
        {
            //place object if it does not crossoverWith another older object
            if (!xAndYPositions.Contains(builtGameObjectProfile.X + "," + builtGameObjectProfile.Y))
            {
                if (i == cursorIndex)
                {
                    // A profile with index -1 is not built and does not reserve its position, but
                    // still advances the cursor below.
                    if (builtGameObjectProfile.index != -1)
                    {
                        xAndYPositions.Add(builtGameObjectProfile.X + "," + builtGameObjectProfile.Y);
                        placement.BuildFromLoad(builtGameObjectProfile.index, builtGameObjectProfile.X,
                                                builtGameObjectProfile.Y, builtGameObjectProfile.seedObjProfiles,
                                                builtGameObjectProfile.name, builtGameObjectProfile.isNotGarden, builtGameObjectProfile.saveId, builtGameObjectProfile.itemIndex);


                    }

                    if (placement.isGarden && !builtGameObjectProfile.isNotGarden)
                    {
                        cursorIndex += 4;
                    }
                    else
                    {
                        cursorIndex++;
                    }

                }
                i++;
            }
        }
        placement.FinishBuilding();
    }



    /// <summary>
    /// Waits one second, then raises onPropLoadNotify once per saved prop profile. With no
    /// subscribers, nothing happens.
    /// </summary>
    IEnumerator UpdatePropManagers()
    {
        yield return new WaitForSeconds(1);
        if (SaveData.current.propManagerProfiles != null)
        {
            foreach (PropManagerProfile propManagerProfile in SaveData.current.propManagerProfiles)
            {
                onPropLoadNotify?.Invoke(propManagerProfile);
            }
        }
    }

    /// <summary>
    /// Waits a frame, then hands the saved respawn state and child health to the given PropManager.
    /// </summary>
    IEnumerator LoadFromSavePropManagers(PropManager propManager, PropManagerProfile propManagerProfile)
    {
        yield return null;
        propManager.LoadFromSave(propManagerProfile.isRespawning, propManagerProfile.RespawnTimeRemaining, propManagerProfile.ChildHealth);
    }


    /// <summary>
    /// Each saved item gets its own coroutine, so all items are created together one frame later.
    /// </summary>
    private void UpdatePickableItems()
    {
        if (SaveData.current.pickableItemProfiles == null)
        {
            return;
        }

        //loop through every pickableitemprofiles and instatiate prefabs based on the info in the profiles

        foreach (PickableItemProfile pickableItemProfile in SaveData.current.pickableItemProfiles)
        {
            StartCoroutine(CreatePickableItem(pickableItemProfile));
        }

    }

    /// <summary>
    /// Spawns the prefab at the saved position, names its item and takes the sprite from the
    /// collection entry of that name, so the name must exist in ItemsCollection.
    /// </summary>
    IEnumerator CreatePickableItem(PickableItemProfile pickableItemProfile)
    {
        yield return null;

        GameObject clone = Instantiate(PickableItemPrefab, new Vector3(pickableItemProfile.x, pickableItemProfile.y, pickableItemProfile.z), Quaternion.identity);

        clone.GetComponent<PickableItem>().item.name = pickableItemProfile.ItemName;
        Item item = GetItemFromItemsCollection(pickableItemProfile.ItemName);
        clone.GetComponent<SpriteRenderer>().sprite = item.sprite;
    }

    private void UpdateGlobalTime()
    {

        // The day cycle is looked up before the null check, so the lookup happens even when the
        // save has no day profile.
        DayAndNightCycle dayAndNightCycle = FindObjectOfType<DayAndNightCycle>();

        if (SaveData.current.dayProfile == null)
        {
            return;
        }

        // All seven saved day values go to HandleLoadedSaveData's counterpart on the cycle in one
        // call, so the cycle applies them together.
        dayAndNightCycle.HandleLoadFromSave(SaveData.current.dayProfile.isDay, SaveData.current.dayProfile.NumberOfDays, SaveData.current.dayProfile.GlobalLightIntensity,
                                    SaveData.current.dayProfile.CurrentResetTimer, SaveData.current.dayProfile.CurrentClockResetTimer,
                                    SaveData.current.dayProfile.CurrentWeekDay, SaveData.current.dayProfile.isNewDayTime);
    }

    IEnumerator UpdateWorkRatings()
    {
        yield return null;
        if (SaveData.current.ratings != null)
        {
            // The saved ratings replace OldRatings wholesale, and only when present.
            workResultManager.OldRatings = SaveData.current.ratings;
        }
    }

    /// <summary>
    /// Linear search over the collection that returns the first item with that exact name, or null
    /// when none matches.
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

    private void OnDisable()
    {
        // The event is static, so without this it would keep referencing this instance after it is
        // disabled.
        onPlayerSaveDataLoaded -= LoadGame_onPlayerSaveDataLoaded;
    }
}
