/*
 * Puts the scene into a fixed demo state in Awake: weekday, player and barista positions, the
 * coffee shop shift, the first workplace unlocked, the player's items, gift table counts, upgraded
 * pillars and a built chicken coop. It then rebuilds every placement from placementProfiles.
 * Setting shouldSaveInEditor while the game runs makes Update capture the current placements into
 * that same list, in the form LoadPlacementInfo reads back.
 */
using System.Collections.Generic;
using UnityEngine;

public class DemoHandler : MonoBehaviour
{
    public bool isDemo = true;

    [Header("Player Info")]
    public GameObject Player;
    public Transform PlayerSpawnLocation;

    [Header("Day Info")]
    public WeekManager weekManager;


    public GameObject DoctorNPC;

    [Header("Coffee Shop Info")]
    public GameObject BaristaNPC;
    public Transform BaristaStartLocation;
    public CustomerSpawner CoffeeShopCustomerSpawner;
    public float TotalShiftTime;
    public WorkManager workManager;

    [Header("Player Items")]
    public List<LightItem> lightItems;

    [Header("Church Info")]
    public GiftTableManager giftTableManager;
    public List<PillarInfo> pillarInfos;

    [Header("Chicken Coop")]
    public GameObject UnBuiltChickenCoop;
    public GameObject BuiltChickenCoop;
    public ShowTask taskToDisable;

    [Header("Farming")]

    public bool shouldSaveInEditor;

    /// <summary>
    /// Matched to profiles by PlacementId when loading; a placement with no matching profile is
    /// hidden.
    /// </summary>
    public Placement[] placements;
    /// <summary>
    /// One profile per placement, in placements order, each holding one entry per built object.
    /// </summary>
    public List<PlacementProfile> placementProfiles;

    void Awake()
    {

        // timesWorked is fixed at 0, so isFirstTime below is true and the first workplace's
        // counter starts at zero.
        int timesWorked = 0;
        Debug.Log("TimesWorked : " + timesWorked.ToString());
        weekManager.CurrentDay = 6;
        Player.transform.position = PlayerSpawnLocation.position;
        BaristaNPC.transform.position = BaristaStartLocation.position;
        CoffeeShopCustomerSpawner.TotalWorkTimeInSeconds = TotalShiftTime; //Make sure this is the same as shift time. 
        CoffeeShopCustomerSpawner.isFirstTime = timesWorked == 0 ? true : false;
        // Assumes workingPlace has at least one entry; only the first is changed.
        workManager.workingPlace[0].isUnlocked = true;
        workManager.workingPlace[0].canWorkAgain = true;
        workManager.workingPlace[0].TimesWorked = timesWorked;
        DoctorNPC.SetActive(false);
        // Assigns the lightItems list object itself, so later changes through either field show in
        // both.
        Player.GetComponent<ItemManager>().items = lightItems;
        giftTableManager.TotalCakes = 3;
        giftTableManager.TotalJuice = 4;
        giftTableManager.ShowUpdated = true;
        // Every pillar is set to level 1, with its marker disabled and its sprite replaced.
        foreach (PillarInfo pillarInfo in pillarInfos) {
            UpdatePillar(pillarInfo.upgradeTracker, pillarInfo.pillarSprite);
        }

        taskToDisable.enabled = false;
        UnBuiltChickenCoop.SetActive(false);
        BuiltChickenCoop.SetActive(true);

        // Done in Awake, which in Unity precedes Start for objects loaded with the scene, so
        // placements are rebuilt before other scripts start.
        LoadPlacementInfo();
    }

    void Start() {
        Debug.Log("Demo Operation Sets Flags");
    }

    void Update()
    {
        // One-shot: the flag clears after one capture, so each capture needs it set again.
        if (shouldSaveInEditor) {
            Debug.Log("shouldSaveInEditor called");
            SavePlacementTableItemState();
            shouldSaveInEditor = false;
        }
    }

    /// <summary>
    /// Replaces placementProfiles with a new list rather than adding to it, so each capture holds
    /// only the current layout.
    /// </summary>
    void SavePlacementTableItemState()
    {
        placementProfiles = new List<PlacementProfile>();

        foreach (Placement placement in placements)
        {
            PlacementProfile placementProfile = new PlacementProfile();
            placementProfile.PlacementId = placement.PlacementId;
            placementProfile.builtGameObjectProfile = new List<BuiltGameObjectProfile>();

            foreach (BuiltGameObject builtGameObject in placement.builtGameObjects)
            {
                PlacementObject placementObject;
                int saveId = 0;

                // Garden objects keep their PlacementObject on a parent, others on the object
                // itself; a trunk also records the SaveId of its child canvas manager, and other
                // objects store 0.
                if (placement.isGarden)
                {
                    placementObject = builtGameObject.gm.GetComponentInParent<PlacementObject>();
                }
                else
                {
                    placementObject = builtGameObject.gm.GetComponent<PlacementObject>();
                    if (placementObject != null && placementObject.PlacementObjectName == "Trunk")
                    {
                        saveId = placementObject.GetComponentInChildren<TrunkItemsCanvasManager>().SaveId;
                    }
                }

                // posX and posY keep the world position next to grid X and Y; with no
                // PlacementObject, isNotGarden is false and the name and seed list stay unset.
                BuiltGameObjectProfile builtGameObjectProfile = new BuiltGameObjectProfile
                {
                    index = builtGameObject.index,
                    itemIndex = builtGameObject.itemIndex,
                    X = builtGameObject.X,
                    Y = builtGameObject.Y,
                    saveId = saveId,
                    Width = builtGameObject.Width,
                    Height = builtGameObject.Height,
                    isPlacedByTable = builtGameObject.isPlacedByTable,
                    posX = builtGameObject.gm.transform.position.x,
                    posY = builtGameObject.gm.transform.position.y,
                    isNotGarden = placementObject != null ? placementObject.isNotGarden : false
                };


                if (placementObject != null)
                {
                    builtGameObjectProfile.seedObjProfiles = new List<SeedObjProfile>();
                    builtGameObjectProfile.name = placementObject.PlacementObjectName;

                    // Only these two names record crops; any other object with a PlacementObject
                    // gets an empty seed list.
                    if (placementObject.PlacementObjectName == "Plowed Land" || placementObject.PlacementObjectName == "Plowed Sticks")
                    {

                        PlowedLandManager[] plowedLandManagers = placementObject.GetComponentsInChildren<PlowedLandManager>();
                        foreach (PlowedLandManager plowedLandManager in plowedLandManagers)
                        {
                            SeedObjProfile seedObjProfile;

                            // A crop is recorded only when the plot is growing, has a seed object
                            // and that object has FruitsAndVegetablesManager. Every other case
                            // stores isGrowingCrop false, so the list keeps one entry per plot in
                            // child order.
                            if (plowedLandManager.GetIsGrowingCrop())
                            {
                                GameObject seedObject = plowedLandManager.GetSeedObject();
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
    }

    /// <summary>
    /// Each matching profile rebuilds its placement between StartBuilding and FinishBuilding; if
    /// two profiles share an id, the placement is built once per profile.
    /// </summary>
    void LoadPlacementInfo()
    {
        foreach (Placement placement in placements)
        {
            bool shouldHide = true;
            foreach (PlacementProfile placementProfile in placementProfiles)
            {

                if (placement.PlacementId == placementProfile.PlacementId)
                {

                    int outerIndex = 0;
                    placement.InitializePlacementTiles();
                    placement.StartBuilding();

                    int index = 0;
                    outerIndex = 0;

                    // outerIndex counts every entry, while index jumps 4 after a garden entry and
                    // 1 otherwise, so only entries where both agree are built; in a garden of
                    // garden entries, entries 0, 4 and 8 are built and 1–3 and 5–7 are skipped.
                    foreach (BuiltGameObjectProfile builtGameObjectProfile in placementProfile.builtGameObjectProfile)
                    {
                        if (outerIndex == index)
                        {
                            // An index of -1 skips building but still advances index as usual.
                            if (builtGameObjectProfile.index != -1)
                            {
                                placement.BuildFromLoad(builtGameObjectProfile.index, builtGameObjectProfile.X, builtGameObjectProfile.Y, builtGameObjectProfile.seedObjProfiles, builtGameObjectProfile.name,
                                                        builtGameObjectProfile.isNotGarden, builtGameObjectProfile.saveId, builtGameObjectProfile.itemIndex);
                            }


                            if (placement.isGarden && !builtGameObjectProfile.isNotGarden)
                            {
                                index += 4;
                            }
                            else
                            {
                                index++;
                            }
                        }

                        outerIndex++;
                    }

                    placement.FinishBuilding();

                    shouldHide = false;
                }
            }

            if (shouldHide)
            {
                placement.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Needs a MarkerHandler and a SpriteRenderer on the tracker's own object.
    /// </summary>
    void UpdatePillar(UpgradeTracker upgradeTracker, Sprite pillarSprite)
    {
        upgradeTracker.CurrentLevel = 1;
        upgradeTracker.GetComponent<MarkerHandler>().enabled = false;
        upgradeTracker.GetComponent<SpriteRenderer>().sprite = pillarSprite;
    }
}

/// <summary>
/// Pairs a pillar's tracker with the sprite it shows in the demo.
/// </summary>
[System.Serializable]
public class PillarInfo {
    public UpgradeTracker upgradeTracker;
    public Sprite pillarSprite;
}
