/*
 * Gathers the live state of the scene into SaveData.current and writes it to disk as one save.
 * SaveEverything shows the save panel and copies the player's stats and position. It then calls a
 * fixed list of private Save methods; each finds its components with FindObjectOfType or
 * FindObjectsOfType, copies their fields into serializable profile objects and replaces the
 * matching field on SaveData.current. SaveUpgradeInfo and SavePlacementTableState each chain into
 * a second step. Only after every step does SerializationManager.Save write the file, and a
 * coroutine hides the panel two seconds later and reports completion to SleepInitiator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Must sit on the same GameObject as a SleepInitiator, because CloseSavePanel looks it up with
/// GetComponent once the save has been written.
/// </summary>
public class SaveHandler : MonoBehaviour
{
    /// <summary>
    /// Must be assigned, since SaveEverything activates it before anything else; CloseSavePanel
    /// hides it again.
    /// </summary>
    public GameObject SavePanel;

    /// <summary>
    /// Overwritten by the argument of SaveEverything on every save, so the inspector value only
    /// matters until the first save; SavePlayerItems reads its ItemManager.
    /// </summary>
    public PlayerController Player;

    /// <summary>
    /// Read only by SaveWorkResult; nothing in this class looks it up, so it has to be assigned in
    /// the inspector.
    /// </summary>
    public WorkResultManager workResultManager;

   

    /// <summary>
    /// Records, for every item of the single ItemsCollection, its name plus whether it is hidden by
    /// purchase and whether it has been researched; the list is rebuilt from scratch on each save.
    /// </summary>
    private void SaveItemsCollectionData()
    {
        List<ItemCollectionsProfile> itemCollectionsProfiles= new List<ItemCollectionsProfile>();

        // Every single-object lookup in this class except the EggSpawner and DemoTimeManager ones
        // expects its component to exist in the scene when saving; FindObjectOfType returns null
        // when it finds none.
        ItemsCollection itemsCollection = FindObjectOfType<ItemsCollection>();
        foreach (Item item in itemsCollection.items)
        {
            var itemCollectionsProfile = new ItemCollectionsProfile
            {
                name = item.name,
                isHiddenByBuy = item.isHiddenByBuy,
                hasBeenResearched = item.hasBeenResearched
            };

            itemCollectionsProfiles.Add(itemCollectionsProfile);
        }

        SaveData.current.itemCollectionsProfiles = itemCollectionsProfiles;
    }


    /// <summary>
    /// Saves, per picture of the single NPCNotifier, its saveId and whether it has already shown
    /// today and is visible.
    /// </summary>
    private void SaveNPCNotifierProfiles()
    {
        NPCNotifier nPCNotifier = FindObjectOfType<NPCNotifier>();
        List<NPCNotifierProfile> nPCNotifierProfiles = new List<NPCNotifierProfile>();

        foreach (var nPCPic in nPCNotifier.nPCPics)
        {
            var nPCNotifierProfile = new NPCNotifierProfile
            {
                saveId = nPCPic.saveId,
                hasShownToday = nPCPic.hasShownToday,
                isVisible = nPCPic.isVisible
            };

            nPCNotifierProfiles.Add(nPCNotifierProfile);
        }

        SaveData.current.nPCNotifierProfiles = nPCNotifierProfiles;
    }

    /// <summary>
    /// The tutorial's one flag goes onto SaveData.current as a plain bool rather than inside a
    /// profile object.
    /// </summary>
    private void SaveHardwareShopInfo()
    {
        HardwareShopTutorialManager hardwareShopTutorialManager = FindObjectOfType<HardwareShopTutorialManager>();

        SaveData.current.hardwareShopTutorialManagerHasShownAlready = hardwareShopTutorialManager.hasShownAlready;

    }

    /// <summary>
    /// Captures each study table's item name and research time through its getters; the profiles
    /// carry no other id.
    /// </summary>
    private void SaveStudyTableProfiles()
    {
        // FindObjectsOfType returns only active objects, so a component on an inactive GameObject
        // is left out of the save; the same holds for every array lookup in this class.
        StudyTableHandler[] studyTableHandlers = FindObjectsOfType<StudyTableHandler>();

        List<StudyTableProfile> studyTableProfiles = new List<StudyTableProfile>();
        
        foreach(var studyTable in studyTableHandlers)
        {
            var studyTableProfile = new StudyTableProfile()
            {
                ItemName = studyTable.getItemName(),
                ResearchTime = studyTable.getResearchTime()
            };

            studyTableProfiles.Add(studyTableProfile);
        }

        SaveData.current.studyTableProfiles = studyTableProfiles;
    }

    /// <summary>
    /// Builds a two-level profile for each active CraftingInitiator: its fuel and cooking timers,
    /// tagged with CraftingInitiatorName, plus the list of its recipes with their quantities.
    /// </summary>
    private void SaveCraftingInitiatorProfiles()
    {
        CraftingInitiator[] craftingInitiators = FindObjectsOfType<CraftingInitiator>();

        List<CraftingInitiatorProfile> craftingInitiatorProfiles = new List<CraftingInitiatorProfile>();

        foreach(var craftingInitiator in craftingInitiators)
        {
            // A fresh recipe list per initiator, so no two initiator profiles share a list.
            List<CraftingRecepieProfile> craftingRecepieProfiles = new List<CraftingRecepieProfile>();
            CraftingInitiatorProfile craftingInitiatorProfile;

            foreach (var recepie in craftingInitiator.GetCraftingRecepies())
            {
                var craftingRecepieProfile = new CraftingRecepieProfile
                {
                    RecepieName = recepie.RecepieName,
                    RecepieQuantity = recepie.RecepieQuantity,
                };

                craftingRecepieProfiles.Add(craftingRecepieProfile);
            }

             craftingInitiatorProfile = new CraftingInitiatorProfile
            {
                CraftingInitiatorName = craftingInitiator.CraftingInitiatorName,
                fuelTime = craftingInitiator.getFuelTime(),
                TotalFuelTime = craftingInitiator.getTotalFuelTime(),
                TimeToCook = craftingInitiator.getTimeToCook(),
                craftingRecepieProfiles = craftingRecepieProfiles
            };

            craftingInitiatorProfiles.Add(craftingInitiatorProfile);
        }

        SaveData.current.craftingInitiatorProfiles = craftingInitiatorProfiles;
    }

    /// <summary>
    /// Saves each active chicken's id and egg-laying timer, with its world position split into
    /// three separate floats.
    /// </summary>
    private void SaveChickenProfiles()
    {
        ChickenManager[] chickenManagers = FindObjectsOfType<ChickenManager>();

        List<ChickenProfile> chickenProfiles = new List<ChickenProfile>();

        foreach(var chicken in chickenManagers)
        {

            ChickenProfile chickenProfile = new ChickenProfile
            {
                ChickenId = chicken.ChickenId,
                CurrentTimeToLayEggs = chicken.GetCurrentTimeToLayEggs(),
                ChickenPositionX = chicken.gameObject.transform.position.x,
                ChickenPositionY = chicken.gameObject.transform.position.y,
                ChickenPositionZ = chicken.gameObject.transform.position.z
            };

            chickenProfiles.Add(chickenProfile);

        }


        SaveData.current.chickenProfiles = chickenProfiles;
    }

    /// <summary>
    /// Tolerates a missing EggSpawner: when none is found, EggDeposited keeps whatever value
    /// SaveData.current already held.
    /// </summary>
    private void SaveEggDeposited()
    {
        EggSpawner eggSpawner = FindObjectOfType<EggSpawner>();

        if(eggSpawner != null)
        {
            SaveData.current.EggDeposited = eggSpawner.EggCount;
        }

        
    }

    /// <summary>
    /// Saves the carton pile's total and how many cartons are already submitted.
    /// </summary>
    private void SaveEggCartonDeposited()
    {
        EggCartonStockPileCollection eggCartonStockPileCollection = FindObjectOfType<EggCartonStockPileCollection>();
        EggCartonStockPileProfile eggCartonStockPileProfile = new EggCartonStockPileProfile
        {
            AlreadySubmitted = eggCartonStockPileCollection.AlreadySubmitted,
            TotalEggCartons = eggCartonStockPileCollection.TotalEggCartons,
        };

        SaveData.current.eggCartonStockPileProfile = eggCartonStockPileProfile;
    }
    private void SaveFoodStallDoneState()
    {
        // The FoodStallManager is reached through the FoodStallTracker's field rather than looked
        // up itself; its work count and done-for-the-day flag go straight onto SaveData.current.
        FoodStallManager foodStallManager = FindObjectOfType<FoodStallTracker>().foodStallManager;
        SaveData.current.FoodStallNumTimesWorked = foodStallManager.NumTimesWorked;
        SaveData.current.FoodStallDoneForTheDay = foodStallManager.isDoneForTheDay;
    }

    private void SaveSecretGlassCase()
    {
        BookPickUpManager bookPickUpManager = FindObjectOfType<BookPickUpManager>();
        SecretGlassCaseProfile secretGlassCaseProfile = new SecretGlassCaseProfile
        {
            hasBook = bookPickUpManager.hasBook
        };

        SaveData.current.secretGlassCaseProfile = secretGlassCaseProfile;
    }

    /// <summary>
    /// Saves the cat's feeding timer, love meter and feed count in one CatProfile.
    /// </summary>
    private void SaveCatInfo()
    {
        CatPetting catPetting = FindObjectOfType<CatPetting>();
        CatProfile catProfile = new CatProfile
        {
            CurrentTimeToFeed = catPetting.GetCurrentTimeToFeed(),
            LoveMeter = catPetting.LoveMeter,
            TimesAlreadyFed = catPetting.TimesAlreadyFed
        };

        SaveData.current.catProfile = catProfile;
    }

    /// <summary>
    /// Saves every active trunk's contents under its SaveId; SavePlacementTableItemState stores the
    /// same id for a placed trunk, which is what ties a placed trunk to its contents.
    /// </summary>
    private void SaveTrunkItems()
    {
        TrunkItemsCanvasManager[] trunkItemsCanvasManagers = FindObjectsOfType<TrunkItemsCanvasManager>();
        List<TrunkItemsProfile> trunkItemsProfiles = new List<TrunkItemsProfile>();

        foreach (var trunk in trunkItemsCanvasManagers)
        {

            TrunkItemsProfile trunkItemsProfile = new TrunkItemsProfile
            {
                SaveId = trunk.SaveId,
                isStatic = trunk.isStatic,
                TrunkItems = trunk.TrunkItems,
            };

            trunkItemsProfiles.Add(trunkItemsProfile);

        }


        SaveData.current.trunkItemsProfiles = trunkItemsProfiles;
    }


    /// <summary>
    /// Only the pile's total log count is stored; the stone pile below follows the same pattern.
    /// </summary>
    private void SaveTimberStockPileData()
    {
        TimberStockPileManager timberStockPileManager = FindObjectOfType<TimberStockPileManager>();
        SaveData.current.TimberStockLogsCount = timberStockPileManager.TotalLogs;
    }

    private void SaveStoneStockPileData()
    {
        StoneStockPileManager stoneStockPileManager = FindObjectOfType<StoneStockPileManager>();
        SaveData.current.StoneStockLogsCount = stoneStockPileManager.TotalStones;
    }

    /// <summary>
    /// Like the egg step, a missing DemoTimeManager is skipped and DemoTotalTime keeps its earlier
    /// value.
    /// </summary>
    private void SaveDemoTime()
    {
        DemoTimeManager demoTimeManager = FindObjectOfType<DemoTimeManager>();
        if(demoTimeManager != null)
        {
            SaveData.current.DemoTotalTime = demoTimeManager.TotalMinutes;
        }
        
    }

    /// <summary>
    /// Depends on Player, which SaveEverything sets first; each inventory entry keeps its name,
    /// quantity and currentHealth.
    /// </summary>
    private void SavePlayerItems()
    {
        List<ItemManagerProfile> itemManagerProfiles = new List<ItemManagerProfile>();
        foreach (var item in Player.GetComponent<ItemManager>().items)
        {
            var itemManagerProfile = new ItemManagerProfile
            {
                name = item.name,
                quantity = item.quantity,
                currentHealth = item.currentHealth,
            };

            itemManagerProfiles.Add(itemManagerProfile);
        }

        SaveData.current.itemManagerProfiles = itemManagerProfiles;
    }

    /// <summary>
    /// Saves the red, green and blue point totals from the single PointsPanelManager.
    /// </summary>
    private void SaveSkillPoints()
    {
        PointsPanelManager pointsPanelManager = FindObjectOfType<PointsPanelManager>();
        SkillPointsProfile skillPointsProfile = new SkillPointsProfile
        {
            RedPoints = pointsPanelManager.RedPoints,
            GreenPoints = pointsPanelManager.GreenPoints,
            BluePoints = pointsPanelManager.BluePoints
        };

        SaveData.current.skillPointsProfile = skillPointsProfile;
    }


    /// <summary>
    /// For each active PropManager, stores its SaveId as id together with child health, the
    /// respawning flag and the respawn time still remaining.
    /// </summary>
    private void SavePropManager()
    {
        PropManager[] propManagers = FindObjectsOfType<PropManager>();

        List<PropManagerProfile> propManagerProfiles = new List<PropManagerProfile>();

        foreach (var propManager in propManagers)
        {

            PropManagerProfile propManagerProfile = new PropManagerProfile
            {
                ChildHealth = propManager.GetChildHealth(),
                id = propManager.SaveId,
                isRespawning = propManager.GetIsRespawning(),
                RespawnTimeRemaining = propManager.GetRespawnTimeRemaining()
            };

            propManagerProfiles.Add(propManagerProfile);

        }


        SaveData.current.propManagerProfiles = propManagerProfiles;
    }

    /// <summary>
    /// Stores the cake and juice totals of the single GiftTableManager.
    /// </summary>
    private void SaveChurchTableState()
    {
        GiftTableManager giftTableManager = FindObjectOfType<GiftTableManager>();

        GiftTableProfile giftTableProfile = new GiftTableProfile
        {
            TotalCakes = giftTableManager.TotalCakes,
            TotalJuice = giftTableManager.TotalJuice
        };

        SaveData.current.giftTableProfile = giftTableProfile;
    }

    /// <summary>
    /// Saves each listed character's data under its SaveId, covering characters that are currently
    /// switched off as well.
    /// </summary>
    [System.Obsolete]
    private void SaveCharacterData()
    {
        CharacterListManager characterListManager = FindObjectOfType<CharacterListManager>();
        List<CharacterDataProfile> characterDataProfiles = new List<CharacterDataProfile>();

        foreach(var characterController in characterListManager.characterControllers)
        {

            // An inactive character is switched on just long enough to read its
            // CharacterDataManager and switched off right after, so each ends in the state it had;
            // switching runs its OnEnable and OnDisable handlers.
            bool isActive = characterController.gameObject.active;
            if (!isActive)
            {
                characterController.gameObject.SetActive(true);
            }

            CharacterDataManager characterDataManager = characterController.GetComponent<CharacterDataManager>();

            CharacterDataProfile characterDataProfile = new CharacterDataProfile();

            characterDataProfile.SaveID = characterDataManager.SaveId;
            characterDataProfile.characterData = characterDataManager.GetCharacterData();

            characterDataProfiles.Add(characterDataProfile);
            if (!isActive)
            {
                characterController.gameObject.SetActive(false);
            }
        }

        SaveData.current.characterDataProfiles = characterDataProfiles;
    }

    /// <summary>
    /// Copies the day count, the current global light intensity, both cycle timers, the day/night
    /// flag and the WeekManager's weekday.
    /// </summary>
    private void SaveGlobalTime()
    {
        DayAndNightCycle dayAndNightCycle = FindObjectOfType<DayAndNightCycle>();

        // isNewDayTime is written as true on every save, whatever the cycle's current state.
        DayProfile newDayProfile = new DayProfile
        {
            NumberOfDays = dayAndNightCycle.NumberOfDays,
            GlobalLightIntensity = dayAndNightCycle.light2D.intensity,
            CurrentResetTimer = dayAndNightCycle.GetResetTimer(),
            CurrentClockResetTimer = dayAndNightCycle.GetClockResetTimer(),
            isDay = dayAndNightCycle.GetIsDay(),
            CurrentWeekDay = FindObjectOfType<WeekManager>().CurrentDay,
            isNewDayTime = true
        };

        SaveData.current.dayProfile = newDayProfile;
    }

    /// <summary>
    /// Saves each upgrade's SaveId and level.
    /// </summary>
    private void SaveUpgradeInfo()
    {
        UpgradeTracker[] upgradeTrackers = FindObjectsOfType<UpgradeTracker>();
        List<UpgrageManagerProfile> upgrageManagerProfiles = new List<UpgrageManagerProfile>();

        foreach (var upgrade in upgradeTrackers)
        {
            UpgrageManagerProfile upgrageManagerProfile = new UpgrageManagerProfile
            {
                id = upgrade.SaveId,
                CurrentLevel = upgrade.CurrentLevel
            };

            upgrageManagerProfiles.Add(upgrageManagerProfile);
        }


        SaveData.current.upgrageManagerProfiles = upgrageManagerProfiles;

        // Castle selection is saved from here, so it is always saved together with the upgrades
        // and SaveEverything has no separate call for it.
        UpdateCastleUpdaters();

    }

    /// <summary>
    /// Saves each castle updater's SaveId with its selected state.
    /// </summary>
    private void UpdateCastleUpdaters()
    {
        CastleUpdater[] castleUpdaters = FindObjectsOfType<CastleUpdater>();
        List<CastleUpdaterProfile> castleUpdaterProfiles = new List<CastleUpdaterProfile>();

        foreach(var castleUpdater in castleUpdaters)
        {
            CastleUpdaterProfile castleUpdaterProfile = new CastleUpdaterProfile
            {
                id = castleUpdater.SaveId,
                selected = castleUpdater.CastleSelectedState
            };

            castleUpdaterProfiles.Add(castleUpdaterProfile);
        }

        SaveData.current.castleUpdaterProfiles = castleUpdaterProfiles;
    }
    /// <summary>
    /// Saves, for every Placement, each built object's layout fields and world position, plus for
    /// plowed land one crop record per plot.
    /// </summary>
    private void SavePlacementTableItemState()
    {
        Placement[] placements = FindObjectsOfType<Placement>();

        
        

        List<PlacementProfile> placementProfiles = new List<PlacementProfile>();

        foreach(Placement placement in placements)
        {

            PlacementProfile placementProfile = new PlacementProfile();

            placementProfile.PlacementId = placement.PlacementId;

            placementProfile.builtGameObjectProfile = new List<BuiltGameObjectProfile>();

            foreach(BuiltGameObject builtGameObject in placement.builtGameObjects)
            {
                // 0 stands for no trunk: only a non-garden object named exactly "Trunk" replaces
                // it with the SaveId of its TrunkItemsCanvasManager, the same id SaveTrunkItems
                // stores.
                int saveID = 0;
                PlacementObject placementObject;
                // Garden placements search for the PlacementObject on gm and its parents, other
                // placements only on gm itself; either lookup may come back null.
                if(placement.isGarden)
                {
                    placementObject = builtGameObject.gm.GetComponentInParent<PlacementObject>();
                }
                else
                {
                    placementObject = builtGameObject.gm.GetComponent<PlacementObject>();
                    if(placementObject != null)
                    {
                        Debug.Log("placementObject.PlacementObjectName: " + placementObject.PlacementObjectName);
                        if (placementObject.PlacementObjectName == "Trunk")
                        {
                            // A "Trunk" object must carry a TrunkItemsCanvasManager on itself or
                            // one of its children.
                            saveID = placementObject.GetComponentInChildren<TrunkItemsCanvasManager>().SaveId;
                            Debug.Log("Trunk with id saveId" + saveID.ToString() + " saved !");
                        }
                    }
                    
                }
                


                // isNotGarden falls back to false when no PlacementObject was found.
                BuiltGameObjectProfile builtGameObjectProfile = new BuiltGameObjectProfile
                {
                    index = builtGameObject.index,
                    itemIndex = builtGameObject.itemIndex,
                    X = builtGameObject.X,
                    Y = builtGameObject.Y,
                    saveId = saveID,
                    Width = builtGameObject.Width,
                    Height = builtGameObject.Height,
                    isPlacedByTable = builtGameObject.isPlacedByTable,
                    posX = builtGameObject.gm.transform.position.x,
                    posY = builtGameObject.gm.transform.position.y,
                    isNotGarden = (placementObject != null) ? placementObject.isNotGarden : false

                };


                

                // Without a PlacementObject the profile keeps a null name and a null
                // seedObjProfiles list.
                if(placementObject != null)
                {

                    builtGameObjectProfile.seedObjProfiles = new List<SeedObjProfile>();

                    builtGameObjectProfile.name = placementObject.PlacementObjectName;

                    // Only these two exact names get crop data. Every PlowedLandManager under the
                    // object adds exactly one entry, and a placeholder with isGrowingCrop false
                    // stands in when nothing grows or the seed object or its
                    // FruitsAndVegetablesManager is missing. So entry n always belongs to the n-th
                    // plot in GetComponentsInChildren order: three plots with a crop only in the
                    // second give false, then true with Stage and TimeInThisStage, then false.
                    if (placementObject.PlacementObjectName == "Plowed Land" || placementObject.PlacementObjectName == "Plowed Sticks")
                    {
                        foreach (PlowedLandManager plowedLandManager in placementObject.GetComponentsInChildren<PlowedLandManager>())
                        {
                            SeedObjProfile seedObjProfile;
                            if (plowedLandManager.GetIsGrowingCrop())
                            {
                                var seedObject = plowedLandManager.GetSeedObject();
                                if (seedObject != null)
                                {
                                    FruitsAndVegetablesManager fruitsAndVegetablesManager = seedObject.GetComponent<FruitsAndVegetablesManager>();
                                    if (fruitsAndVegetablesManager != null)
                                    {
                                        seedObjProfile = new SeedObjProfile
                                        {
                                            isGrowingCrop = true,
                                            Stage = fruitsAndVegetablesManager.GetStage(),
                                            TimeInThisStage = fruitsAndVegetablesManager.GetTimeInThisStage(),
                                            SeedName = plowedLandManager.GetSeedObjectName()
                                        };
                                    }
                                    else
                                    {
                                        seedObjProfile = new SeedObjProfile
                                        {
                                            isGrowingCrop = false
                                        };
                                    }

                                }
                                else
                                {
                                    seedObjProfile = new SeedObjProfile
                                    {
                                        isGrowingCrop = false
                                    };
                                }
                            }
                            else
                            {

                                seedObjProfile = new SeedObjProfile
                                {
                                    isGrowingCrop = false
                                };
                            }



                            builtGameObjectProfile.seedObjProfiles.Add(seedObjProfile);

                        }
                    }
                }


                placementProfile.builtGameObjectProfile.Add(builtGameObjectProfile);
            }

            placementProfiles.Add(placementProfile);
        }


        SaveData.current.placementProfiles = placementProfiles;
    }

    /// <summary>
    /// Saves each table's PlacementTableId with the recipe visibility from GetReceipiesToSave, then
    /// chains into SavePlacementTableItemState, so this one call covers both tables and what stands
    /// on them.
    /// </summary>
    private void SavePlacementTableState()
    {
        PlacementTableSaveManager[] placementTableSaveManagers = FindObjectsOfType<PlacementTableSaveManager>();

        List<PlacementTableProfile> placementTableProfiles = new List<PlacementTableProfile>();

        foreach(PlacementTableSaveManager placementTableSaveManager in placementTableSaveManagers)
        {
            PlacementTableProfile placementTableProfile = new PlacementTableProfile
            {
                id = placementTableSaveManager.placementTable.PlacementTableId,
                isVisible = placementTableSaveManager.GetReceipiesToSave()
            };

                placementTableProfiles.Add(placementTableProfile);
        }

        SaveData.current.placementTableProfiles = placementTableProfiles;

        SavePlacementTableItemState();


    }

    /// <summary>
    /// Saves every active PickableItem lying in the scene by its item name and world position.
    /// </summary>
    private void SavePickableItems()
    {
        PickableItem[] pickableItems = FindObjectsOfType<PickableItem>();

        List<PickableItemProfile> pickableItemProfiles = new List<PickableItemProfile>();

        foreach(PickableItem pickableItem in pickableItems)
        {
            PickableItemProfile pickableItemProfile = new PickableItemProfile
            {
                x = pickableItem.gameObject.transform.position.x,
                y= pickableItem.gameObject.transform.position.y,
                z= pickableItem.gameObject.transform.position.z,
                ItemName = pickableItem.item.name
            };

            pickableItemProfiles.Add(pickableItemProfile);

        }

        SaveData.current.pickableItemProfiles = pickableItemProfiles;
    }

    

    /// <summary>
    /// Stores the work result manager's OldRatings as the saved ratings.
    /// </summary>
    private void SaveWorkResult()
    {
        SaveData.current.ratings = workResultManager.OldRatings;
    }


    /// <summary>
    /// Stores the pile totals together with the per-pile data GetBoxData returns, all in one
    /// collection profile.
    /// </summary>
    private void SaveBoxStockPileCollection()
    {
        BoxStockPileCollection boxStockPileCollection = FindObjectOfType<BoxStockPileCollection>();

        int TotalBoxes = boxStockPileCollection.TotalAvailable;
        int AlreadySubmitted = boxStockPileCollection.AlreadySubmitted;

        BoxStockPileCollectionProfile boxStockPileCollectionProfile = new BoxStockPileCollectionProfile
        {
            TotalBoxes = TotalBoxes,
            AlreadySubmitted = AlreadySubmitted,
            boxStockPileManagerProfiles = boxStockPileCollection.GetBoxData()
        };

        SaveData.current.boxStockPileCollection = boxStockPileCollectionProfile;
    }

    


    /// <summary>
    /// Only each NPC's name and current quest dialog number are kept.
    /// </summary>
    private void SaveDialogManagerState()
    {
        List<DialogManager> dialogManagers =  FindObjectOfType<DialogManagerCollection>().dialogManagers;

        List<DialogManagerProfile> dialogManagerProfiles = new List<DialogManagerProfile>();

        foreach(DialogManager dialogManager in dialogManagers)
        {
            DialogManagerProfile dialogManagerProfile = new DialogManagerProfile
            {
                NPCName = dialogManager.NPCName,
                CurrentQuestDialogNumber = dialogManager.CurrentQuestDialogNumber
            };

            dialogManagerProfiles.Add(dialogManagerProfile);
        }

        SaveData.current.dialogManagerProfiles = dialogManagerProfiles;
    }


    /// <summary>
    /// Saves every task of the single TaskManager by id, with its done, visible and tracked flags.
    /// </summary>
    private void SaveTaskList()
    {
        TaskManager taskManager =  FindObjectOfType<TaskManager>();

        List<SingleTaskProfile> singleTaskProfiles = new List<SingleTaskProfile>();

        foreach(SingleTask singleTask in taskManager.singleTasks)
        {
            SingleTaskProfile singleTaskProfile = new SingleTaskProfile
            {
                id = singleTask.id,
                isDone = singleTask.isDone,
                isVisible = singleTask.isVisible,
                isTracked = singleTask.isTracked
            };

            singleTaskProfiles.Add(singleTaskProfile);
        }
        
        SaveData.current.singleTaskProfiles = singleTaskProfiles;

    }



    /// <summary>
    /// Rebuilds three flag lists on each save, one entry per tracked GameObject, marker handler and
    /// arrow target, in the tracker's own order; the dumpster trackers are taken over as they are.
    /// </summary>
    [System.Obsolete]
    private void SaveQuestTrackerData()
    {
        QuestTracker questTracker = FindObjectOfType<QuestTracker>();


        SaveData.current.QuestGameObjects = new List<ActiveObjects>();
        foreach(var gameObject in questTracker.GameObjects)
        {
            bool isActive;
            // A destroyed or unset GameObject still gets an entry, stored as inactive, so
            // positions in the list keep matching questTracker.GameObjects; Unity's null check
            // also treats destroyed objects as null.
            if(gameObject != null)
            {
                isActive = gameObject.active;
            }
            else
            {
                isActive = false;
            }
            

            ActiveObjects gameObjectActivity = new ActiveObjects
            {
                isActive = isActive
            };

            SaveData.current.QuestGameObjects.Add(gameObjectActivity);
        }


        SaveData.current.QuestMarkerHandlers = new List<ActiveObjects>();
        foreach(var markerHandler in questTracker.markerHandlers)
        {
            ActiveObjects markerActivity = new ActiveObjects
            {
                isActive = markerHandler.enabled
            };

            SaveData.current.QuestMarkerHandlers.Add(markerActivity);
        }

        SaveData.current.TargetArrowEnablers = new List<ActiveObjects>();
        foreach (var arrowTarget in questTracker.arrowTargets)
        {
            ActiveObjects arrowActivity = new ActiveObjects
            {
                isActive = arrowTarget.isEnabled
            };

            SaveData.current.TargetArrowEnablers.Add(arrowActivity);
        }


        SaveData.current.dumpsterTrackers = questTracker.dumpsterTrackers;
    }


    /// <summary>
    /// The only public step besides SaveEverything, so it can be called on its own to refresh the
    /// workplace list in SaveData.current; it does not write the file.
    /// </summary>
    public void SaveWorkingPlaceProfile()
    {
        WorkManager workManager =  FindObjectOfType<WorkManager>();

        List<WorkingPlaceProfile> workingPlaceProfiles = new List<WorkingPlaceProfile>();

        foreach(WorkingPlace workingPlace in workManager.workingPlace)
        {
            WorkingPlaceProfile workingPlaceProfile = new WorkingPlaceProfile
            {
                Name = workingPlace.Name,
                isUnlocked = workingPlace.isUnlocked,
                canWorkAgain = workingPlace.canWorkAgain,
                TimesWorked = workingPlace.TimesWorked
            };

            workingPlaceProfiles.Add(workingPlaceProfile);
        }

        SaveData.current.workingPlaceProfiles = workingPlaceProfiles;
    }


    /// <summary>
    /// Saves two separate things: the basement door's open flag, and the selected and pending-items
    /// state of the book deposit handler reached through BookDepositTracker.
    /// </summary>
    private void SaveBasementInfo()
    {
        BasementDoorManager basementDoorManager = FindObjectOfType<BasementDoorManager>();

        BasementDoorProfile basementDoorProfile = new BasementDoorProfile
        {
            isOpen = basementDoorManager.isOpen
        };

        SaveData.current.basementDoorProfile = basementDoorProfile;

        BookDepositTracker bookDepositTracker = FindObjectOfType<BookDepositTracker >();

        BookDepositHandlerProfile bookDepositHandlerProfile = new BookDepositHandlerProfile
        {
            selected = bookDepositTracker.booksDepositHandler.Selected,
            hasItemsToSubmit = bookDepositTracker.booksDepositHandler.hasItemsToSubmit
        };

        SaveData.current.bookDepositHandlerProfile = bookDepositHandlerProfile;
    }

    /// <summary>
    /// Copies every counter of the single AchievementTracker into a new profile that replaces the
    /// previous one whole, so a counter is saved only once it is listed here and on the profile.
    /// </summary>
    private void SaveAchievementInfo()
    {
        AchievementTracker achievementTracker = FindObjectOfType<AchievementTracker>();

        SaveData.current.acheivementProfile = new AcheivementProfile
        {
            TreesCut = achievementTracker.TreesCut,
            Logs = achievementTracker.Logs,
            Stones = achievementTracker.Stones,
            CatFeeding = achievementTracker.CatFeeding,
            TalkedToMayor = achievementTracker.TalkedToMayor,
            TalkedToLibrarian = achievementTracker.TalkedToLibrarian,
            TalkedToFarmer = achievementTracker.TalkedToFarmer,
            TalkedToWitch = achievementTracker.TalkedToWitch,
            TalkedToButcher = achievementTracker.TalkedToButcher,
            FishCaught = achievementTracker.FishCaught,
            TotalMoneyEarned = achievementTracker.TotalMoneyEarned,
            BloodSucking = achievementTracker.BloodSucking,
            ChickenThrowing = achievementTracker.ChickenThrowing,
            TotalBoxesSubmitted = achievementTracker.TotalBoxesSubmitted,  
            SermonsCount = achievementTracker.SermonsCount,
            SendToCity = achievementTracker.SendToCity,
            EggCartons = achievementTracker.EggCartons,
            TotalSeedsSown = achievementTracker.TotalSeedsSown,
            OnionSeeds = achievementTracker.OnionSeeds,
            WheatSeeds = achievementTracker.WheatSeeds,
            GrapeSeeds = achievementTracker.GrapeSeeds,
            CarrotSeeds = achievementTracker.CarrotSeeds,
            RadishSeeds = achievementTracker.RadishSeeds,
            WatermelonSeeds = achievementTracker.WatermelonSeeds,
            PumpkinSeeds = achievementTracker.PumpkinSeeds,
            CabbageSeeds = achievementTracker.CabbageSeeds,
            TotalCropsHarvested = achievementTracker.TotalCropsHarvested,
            Onion = achievementTracker.Onion,
            Wheat = achievementTracker.Wheat,
            Grapes = achievementTracker.Grapes,
            Carrot = achievementTracker.Carrot,
            Radish = achievementTracker.Radish,
            Watermelon = achievementTracker.Watermelon,
            Pumpkin = achievementTracker.Pumpkin,
            Cabbage = achievementTracker.Cabbage,
            TimesWorkedAtGarage = achievementTracker.TimesWorkedAtGarage,
            TimesWorkedAtCoffeeShop = achievementTracker.TimesWorkedAtCoffeeShop,
            TimesWorkedAtRestaurant = achievementTracker.TimesWorkedAtRestaurant,
            CustomersServed = achievementTracker.CustomersServed,
            TimesBroculaGot3StarRatingAtCoffeeShop = achievementTracker.TimesBroculaGot3StarRatingAtCoffeeShop,
            TimesBroculaGot3StarRatingAtGarage = achievementTracker.TimesBroculaGot3StarRatingAtGarage,
            TimesBroculaGot3StarRatingAtRestaurant = achievementTracker.TimesBroculaGot3StarRatingAtRestaurant,
            TimesBroculaGot5StarRatingAtCoffeeShop = achievementTracker.TimesBroculaGot5StarRatingAtCoffeeShop,
            TimesBroculaGot5StarRatingAtGarage = achievementTracker.TimesBroculaGot5StarRatingAtGarage,
            TimesBroculaGot5StarRatingAtRestaurant = achievementTracker.TimesBroculaGot5StarRatingAtRestaurant,
            TotalMoneyEarnedFromGarage = achievementTracker.TotalMoneyEarnedFromGarage,
            TotalMoneyEarnedFromCoffeeShop = achievementTracker.TotalMoneyEarnedFromCoffeeShop,
            TotalMoneyEarnedFromRestaurant = achievementTracker.TotalMoneyEarnedFromRestaurant,



            
        };
    }

    /// <summary>
    /// Reaches UnlockSystemManager through the unlock canvas that AllCanvasManager hands out. It
    /// flattens the nested lists into one, tagging each entry with its list's collection name and
    /// the item's display name.
    /// </summary>
    private void SaveUnlockSystem()
    {

        UnlockSystemManager unlockSystemManager = FindObjectOfType<AllCanvasManager>().GetUnlockSystemCanvas().GetComponent<UnlockSystemManager>();

        List<UnlockItemProfile> unlockItemProfiles = new List<UnlockItemProfile>();

        foreach (var unlockItemList in unlockSystemManager.unlockItemLists)
        {
            var UnlockItemCollectionName = unlockItemList.UnlockItemCollectionName;
            foreach (var unlockItem in unlockItemList.unlockItems)
            {
                var unlockItemProfile = new UnlockItemProfile
                {
                    UnlockCategoryName = UnlockItemCollectionName,
                    UnlockItemName = unlockItem.NameToShow,
                    isUnlocked = unlockItem.isUnlocked
                };

                unlockItemProfiles.Add(unlockItemProfile);
            }

        }

        SaveData.current.unlockItemProfiles = unlockItemProfiles;
    }

    public void DeleteEverything()
    {
    }

    


    /// <summary>
    /// Nothing reaches disk until every step above has run, so a step that throws ends the method
    /// before the file is written and with the panel still shown.
    /// </summary>
    public void SaveEverything(PlayerController player)
    {
        SavePanel.SetActive(true);
        Player = player;

   
        // Set to true on every save.
        SaveData.current.isNewBuild = true;

        //Stats
        SaveData.current.Stamina = Player.Stamina;
        SaveData.current.Health = Player.Health;
        SaveData.current.Money = Player.Money;

       

        //Position

        SaveData.current.posX = Player.gameObject.transform.position.x;
        SaveData.current.posY = Player.gameObject.transform.position.y;

        

        //GlobalTimeSave
        SaveGlobalTime();

        //Item Save
        SaveItemsCollectionData();


        //Item Save
        SavePlayerItems();


        //CharacterDataSave
        SaveCharacterData();

        // Save Skill Points
        SaveSkillPoints();

        //UpgradeSave

        SaveUpgradeInfo();

        //Prop Save
        SavePropManager();


        //PlacementTable Save
        SavePlacementTableState();

        //PickableItem Save
        SavePickableItems();

        //BoxStockPile Save
        SaveBoxStockPileCollection();



        //Result Save
        SaveWorkResult();

        //Dialog Manager State

        SaveDialogManagerState();


        //Timber Stock Pile collection 
        SaveTimberStockPileData();

        //Stone Stock Pile collection 
        SaveStoneStockPileData();

        //DemoTimeManager
        SaveDemoTime();

        //Save task tracker
        SaveTaskList();

        //Save questTracker / Quest Markers
        SaveQuestTrackerData();


        SaveWorkingPlaceProfile();

        // Saving Basement door
        SaveBasementInfo();

        // Save Secret Glass case profile
        SaveSecretGlassCase();

        //Save Trunk tracker
        SaveTrunkItems();

        //Save Church table tracker
        SaveChurchTableState();

        //Save Cat Info
        SaveCatInfo();

        // Save FoodStallState
        SaveFoodStallDoneState();


        // Save Eggs Deposited
        SaveEggDeposited();

        // Save EggCartons Deposited
        SaveEggCartonDeposited();

        //Save Chicken Info
        SaveChickenProfiles();

        //Save Unlock System Info
        SaveUnlockSystem();

        //Save Crafting Initiator Info
        SaveCraftingInitiatorProfiles();

        //Save AchievementTracker
        SaveAchievementInfo();

        // Save Study Table Profile
        SaveStudyTableProfiles();

        // Save HardwareShop Info
        SaveHardwareShopInfo();

        //Save NPCNotifierProfiles
        SaveNPCNotifierProfiles();



        // Writes everything gathered into SaveData.current as one file; the name argument does not
        // affect the path SerializationManager builds.
        SerializationManager.Save("Save", SaveData.current);

        Debug.Log("Save Successful");

        StartCoroutine(CloseSavePanel());
    }

    /// <summary>
    /// WaitForSeconds counts scaled game time, so while Time.timeScale is 0 the panel stays open
    /// and HandleSaveComplete is not called.
    /// </summary>
    private IEnumerator CloseSavePanel()
    {
        yield return new WaitForSeconds(2);
        SavePanel.SetActive(false);
        GetComponent<SleepInitiator>().HandleSaveComplete();
    }
}
