/*
 * One serializable object bundles every saved value: plain player stats, per-system profile
 * objects, lists of profiles, and a few counters and flags. All code reaches it through the static
 * current field. Whatever is written there before a save is what gets saved, and whatever a load
 * assigns there is what later readers see.
 */
using System.Collections.Generic;

/// <summary>
/// The whole saved game: SaveHandler fills it, SerializationManager writes it, LoadGame reads it back.
/// Starts as an empty save so a fresh game (nothing loaded) can still save.
/// </summary>
[System.Serializable]
public class SaveData
{
    /// <summary>
    /// Static, so it belongs to no instance and is shared by the whole process; assigning a new
    /// SaveData discards every value the previous one held.
    /// </summary>
    public static SaveData current = new SaveData();

    public bool isNewBuild;

    public int Stamina;
    public int Health;
    public float Money;
    public float posX;
    public float posY;

    public DayProfile dayProfile;
    /// <summary>
    /// None of the list or profile fields has an initializer, so on the initial empty save they are
    /// all null until something assigns them; readers must allow for that.
    /// </summary>
    public List<ItemCollectionsProfile> itemCollectionsProfiles;
    public List<ItemManagerProfile> itemManagerProfiles;
    public List<CharacterDataProfile> characterDataProfiles;
    public SkillPointsProfile skillPointsProfile;
    public List<UpgrageManagerProfile> upgrageManagerProfiles;
    public List<CastleUpdaterProfile> castleUpdaterProfiles;
    public List<PropManagerProfile> propManagerProfiles;
    public List<PlacementTableProfile> placementTableProfiles;
    public List<PlacementProfile> placementProfiles;
    public List<PickableItemProfile> pickableItemProfiles;
    public BoxStockPileCollectionProfile boxStockPileCollection;
    public List<Rating> ratings;
    public List<DialogManagerProfile> dialogManagerProfiles;
    public int TimberStockLogsCount;
    public int StoneStockLogsCount;
    public int DemoTotalTime;
    public List<SingleTaskProfile> singleTaskProfiles;

    public List<ActiveObjects> QuestGameObjects;
    public List<ActiveObjects> QuestMarkerHandlers;
    public List<ActiveObjects> TargetArrowEnablers;
    public List<DumpsterTracker> dumpsterTrackers;

    public List<WorkingPlaceProfile> workingPlaceProfiles;
    public BasementDoorProfile basementDoorProfile;
    public BookDepositHandlerProfile bookDepositHandlerProfile;
    public SecretGlassCaseProfile secretGlassCaseProfile;
    public List<TrunkItemsProfile> trunkItemsProfiles;
    public GiftTableProfile giftTableProfile;
    public CatProfile catProfile;
    public int FoodStallNumTimesWorked;
    public bool FoodStallDoneForTheDay;
    public int EggDeposited;
    public EggCartonStockPileProfile eggCartonStockPileProfile;
    public List<ChickenProfile> chickenProfiles;
    public List<UnlockItemProfile> unlockItemProfiles;
    public List<CraftingInitiatorProfile> craftingInitiatorProfiles;
    public AcheivementProfile acheivementProfile;
    public List<StudyTableProfile> studyTableProfiles;
    public bool hardwareShopTutorialManagerHasShownAlready;
    public List<NPCNotifierProfile> nPCNotifierProfiles;
}
