/*
 * Tracks gameplay counters and turns them into platform achievement unlocks and progress
 * notifications. Game code calls the public Handle methods as events happen; each one updates the
 * counter fields on this component, then compares the new value with fixed milestones. Matches go
 * through UnlockAchievment, which sends the ID to the backend chosen by achievementSystem, and
 * partial progress goes through ShowProgressBar. Both of these return early when isDemo is set, so
 * counters still change but nothing reaches a platform. The counters live only in these fields;
 * nothing here loads or saves them.
 */
using System;
using UnityEngine;

/// <summary>
/// Chooses the backend in UnlockAchievment and ShowProgressBar; progress bars are only sent for
/// Steam and iOS.
/// </summary>
public enum AchievementSystem {Steam, XBox, iOS, PS }

/// <summary>
/// Keeps its counters in public fields, so they can be set in the Inspector; each Handle method
/// reads the value already there and adds to it.
/// </summary>
public class AchievementTracker : MonoBehaviour
{
    #region Tracking Items
    /// <summary>
    /// When true, UnlockAchievment and ShowProgressBar log and return before choosing a backend, so
    /// a demo build updates counters but unlocks nothing.
    /// </summary>
    public bool isDemo;
    public AchievementSystem achievementSystem;
    [Header("Tracking Items")]
    public int TreesCut, Logs, Stones;
    /// <summary>
    /// Each of these grows by one per call of its Handle method, except TotalMoneyEarned and
    /// TotalBoxesSubmitted, which add the amount passed in.
    /// </summary>
    public int CatFeeding, FishCaught, TotalMoneyEarned, BloodSucking, ChickenThrowing, TotalBoxesSubmitted, SermonsCount, SendToCity;
    /// <summary>
    /// EggCartons is replaced with the total passed to HandleEggDeposit, while Bees and Slimes go
    /// up by one for each matching kill.
    /// </summary>
    public int EggCartons, Bees, Slimes;

    [Header("Farming")]
    public int TotalSeedsSown;
    public int OnionSeeds;
    public int WheatSeeds;
    public int GrapeSeeds;
    public int CarrotSeeds;
    public int RadishSeeds;
    public int WatermelonSeeds;
    public int PumpkinSeeds;
    public int CabbageSeeds;

    [Header("Harvesting")]
    public int TotalCropsHarvested;
    public int Onion;
    public int Wheat;
    public int Grapes;
    public int Carrot;
    public int Radish;
    public int Watermelon;
    public int Pumpkin;
    public int Cabbage;

    [Header("Part Time Work")]
    public int TimesWorkedAtGarage;
    public int TimesWorkedAtCoffeeShop;
    public int TimesWorkedAtRestaurant;
    public int CustomersServed;
    public int TimesBroculaGot3StarRatingAtCoffeeShop;
    public int TimesBroculaGot3StarRatingAtGarage;
    public int TimesBroculaGot3StarRatingAtRestaurant;
    public int TimesBroculaGot5StarRatingAtCoffeeShop;
    public int TimesBroculaGot5StarRatingAtGarage;
    public int TimesBroculaGot5StarRatingAtRestaurant;
    public int TotalMoneyEarnedFromGarage;
    public int TotalMoneyEarnedFromCoffeeShop;
    public int TotalMoneyEarnedFromRestaurant;

    [Header("NPCs")]
    public bool TalkedToMayor;
    public bool TalkedToLibrarian;
    public bool TalkedToFarmer;
    public bool TalkedToWitch;
    public bool TalkedToButcher;

    [Header("Debug Info")]
    public bool ClearAchievement;
    public string AchievementID;

    #endregion
    // Start is called before the first frame update
    void Start()
    {
        switch (achievementSystem)
        {
            case AchievementSystem.Steam:
                break;
            case AchievementSystem.XBox:
                break;
            case AchievementSystem.iOS:
                break;

        }
    }

    public void HandleEndScreen()
    {
        Debug.Log("END SCREEN CALLED");
        UnlockAchievment("BROCULA_END_GAME");
    }

    /// <summary>
    /// The item name must match one of these strings exactly, including case and apostrophes; any
    /// other name unlocks nothing.
    /// </summary>
    public void HandleItemAchievements(string itemName)
    {
        switch (itemName)
        {
            case "Anchovy":
                UnlockAchievment("BROCULA_FISHING_ANCHOVY");
                break;
            case "Gold Crucian":
                UnlockAchievment("BROCULA_FISHING_GOLD_CRUCIAN");
                break;
            case "Bream":
                UnlockAchievment("BROCULA_FISHING_BREAM");
                break;
            case "Silver Crucian":
                UnlockAchievment("BROCULA_FISHING_SILVER_CRUCIAN");
                break;
            case "Carp":
                UnlockAchievment("BROCULA_FISHING_CARP");
                break;
            case "Sardine":
                UnlockAchievment("BROCULA_FISHING_SARDINE");
                break;
            case "Work Permit":
                UnlockAchievment("BROCULA_WORK_PERMIT");
                break;
            case "Farming Permit":
                UnlockAchievment("BROCULA_FARMERS_PERMIT");
                break;
            case "Hunter's Permit":
                UnlockAchievment("BROCULA_HUNTERS_PERMIT");
                break;
            case "Book Seller's Permit":
                UnlockAchievment("BROCULA_BOOK_SELLER_PERMIT");
                break;
            case "Home Owner's Permit":
                UnlockAchievment("BROCULA_HOME_OWNER_PERMIT");
                break;
        }
    }

    /// <summary>
    /// Kill types other than "Bee" and "Slime" change no counter, but the threshold checks below
    /// still run with the current values.
    /// </summary>
    public void HandleEnemyKill(string type)
    {
        switch (type)
        {
            case "Bee":
                Bees++;
                break;
            case "Slime":
                Slimes++;
                break;
        }

        // Uses == so the request is made only on the call that brings the count to exactly 10, not
        // on later kills.
        if(Bees == 10){
            UnlockAchievment("BROCULA_BEE_KILLER");
        }

        if(Slimes == 10){
            UnlockAchievment("BROCULA_SLIME_KILLER");
        }

        // The combined count goes up by one per counted kill, so the 100–104 window is always
        // entered; each kill inside it sends one more unlock request for the same ID.
        if (Bees + Slimes >= 100 && Bees + Slimes < 105)
        {
            UnlockAchievment("BROCULA_MONSTER_KILLER");
        }
    }

    /// <summary>
    /// The argument is a running total, not a delta; at 15 the 20-carton bar shows 15/20, and the
    /// 10 and 1 tiers are requested.
    /// </summary>
    public void HandleEggDeposit(int totalSubmissions)
    {
        EggCartons = totalSubmissions;

        if (EggCartons >= 1 && EggCartons <= 10) ShowProgressBar("BROCULA_EGG_DEPOSIT_10", EggCartons, 10);
        else if (EggCartons > 10 && EggCartons <= 20) ShowProgressBar("BROCULA_EGG_DEPOSIT_20", EggCartons, 20);
        else if (EggCartons > 20 && EggCartons <= 50) ShowProgressBar("BROCULA_EGG_DEPOSIT_50", EggCartons, 50);

        // Every tier at or below the total is requested on every call, so tiers skipped by a large
        // jump are still unlocked.
        if (EggCartons >= 50) UnlockAchievment("BROCULA_EGG_DEPOSIT_50");
        
        if (EggCartons >= 20) UnlockAchievment("BROCULA_EGG_DEPOSIT_20");


        if (EggCartons >= 10) UnlockAchievment("BROCULA_EGG_DEPOSIT_10");


        if (EggCartons >= 1) UnlockAchievment("BROCULA_EGG_DEPOSIT_1");
    }

    public void HandleSendToCity()
    {
        // The count goes up by one per call, so each exact value in the switch below is reached
        // once.
        SendToCity ++;

        // The progress bar always names the next tier: at 7 it shows 7/10 toward DUNGEON_10, and
        // at 30 it shows 30/50 toward DUNGEON_50.
        if (SendToCity >= 1 && SendToCity <= 10) ShowProgressBar("BROCULA_DUNGEON_10", SendToCity, 10);
        else if (SendToCity > 10 && SendToCity <= 50) ShowProgressBar("BROCULA_DUNGEON_50", SendToCity, 50);
        else if (SendToCity > 50 && SendToCity <= 100) ShowProgressBar("BROCULA_DUNGEON_100", SendToCity, 100);

        switch (SendToCity)
        {
            case 1:
                UnlockAchievment("BROCULA_DUNGEON_1");
                break;
            case 10:
                UnlockAchievment("BROCULA_DUNGEON_10");
                break;
            case 50:
                UnlockAchievment("BROCULA_DUNGEON_50");
                break;
            case 100:
                UnlockAchievment("BROCULA_DUNGEON_100");
                break;
        }
    }

    /// <summary>
    /// Works from the day number passed in and stores nothing; the nested checks request every tier
    /// the value has reached, so 120 requests DAY_10, DAY_50 and DAY_100.
    /// </summary>
    public void HandleDaysAchievment(int _days)
    {
        if (_days >= 10)
        {
            UnlockAchievment("BROCULA_DAY_10");
            if (_days >= 50)
            {
                UnlockAchievment("BROCULA_DAY_50");
                if (_days >= 100)
                {
                    UnlockAchievment("BROCULA_DAY_100");
                    if (_days >= 1000)
                    {
                        UnlockAchievment("BROCULA_DAY_1000");
                    }
                }
            }
        }
    }

    public void HandleTrashExplorerAchievement()
    {
        Debug.Log("[ACHIEVMENT TRACKER] : HandleTrashExplorerAchievement CALLED");
        // Looks up the QuestTracker in the scene on every call, so one must be loaded when this
        // runs.
        QuestTracker questTracker = FindObjectOfType<QuestTracker>();
        // Starts true and is cleared by any dumpster not yet extracted; an empty dumpster list
        // leaves it true and the achievement is requested.
        bool hasBeenVisited = true;

        foreach(DumpsterTracker d in questTracker.dumpsterTrackers)
        {
            if(d.hasExtractedOnce == false)
            {
                hasBeenVisited = false;
            }
        }

        if(hasBeenVisited)
        {
            UnlockAchievment("BROCULA_TRASH_EXPLORER");
        }
    }

    /// <summary>
    /// Adds to a running total; once the total reaches 1,000,000, every later call requests the
    /// same unlock again.
    /// </summary>
    public void HandleMoneyEarned(int _moneyEarned)
    {
        TotalMoneyEarned += _moneyEarned;

        if(TotalMoneyEarned >= 1000000)
        {
            UnlockAchievment("BROCULA_MONEY_EARNED_1000000");
        }
    }

    public void HandleSermonEnd()
    {
        SermonsCount++;

        // Progress starts at 2 because 1 is handled by the unlock below; at 7 the bar shows 7/10
        // toward SERMON_10.
        if (SermonsCount > 1 && SermonsCount <= 5) ShowProgressBar("BROCULA_SERMON_5", SermonsCount, 5);
        else if (SermonsCount > 5 && SermonsCount <= 10) ShowProgressBar("BROCULA_SERMON_10", SermonsCount, 10);
        else if (SermonsCount > 10 && SermonsCount <= 25) ShowProgressBar("BROCULA_SERMON_25", SermonsCount, 25);
        else if (SermonsCount > 25 && SermonsCount <= 50) ShowProgressBar("BROCULA_SERMON_50", SermonsCount, 50);
        else if (SermonsCount > 50 && SermonsCount <= 100) ShowProgressBar("BROCULA_SERMON_100", SermonsCount, 100);

        // Exact matches work here because SermonsCount rises by one per call and so passes through
        // each milestone.
        switch (SermonsCount)
        {
            case 1:
                UnlockAchievment("BROCULA_SERMON_1");
                break;
            case 5:
                UnlockAchievment("BROCULA_SERMON_5");
                break;
            case 10:
                UnlockAchievment("BROCULA_SERMON_10");
                break;
            case 25:
                UnlockAchievment("BROCULA_SERMON_25");
                break;
            case 50:
                UnlockAchievment("BROCULA_SERMON_50");
                break;
            case 100:
                UnlockAchievment("BROCULA_SERMON_100");
                break;
        }
    }

    public void Handle10MinAchievement()
    {
        UnlockAchievment("BROCULA_SPEND_TIME_MAIN_MENU");
    }

    public void HandleTotalBoxesSubmitted(int submittedBoxes)
    {
        // Adds a batch of boxes, so the total can jump past tier values; the >= and > checks below
        // still catch every tier that was passed.
        TotalBoxesSubmitted += submittedBoxes;

        if (TotalBoxesSubmitted > 1 && TotalBoxesSubmitted <= 10) ShowProgressBar("BROCULA_BOX_DEPOSIT_10", TotalBoxesSubmitted, 10);
        else if (TotalBoxesSubmitted > 10 && TotalBoxesSubmitted <= 30) ShowProgressBar("BROCULA_BOX_DEPOSIT_30", TotalBoxesSubmitted, 30);

        if (TotalBoxesSubmitted >= 30) UnlockAchievment("BROCULA_BOX_DEPOSIT_30");
        // For whole numbers, > 9 is the same as >= 10.
        if (TotalBoxesSubmitted > 9) UnlockAchievment("BROCULA_BOX_DEPOSIT_10");
        if (TotalBoxesSubmitted >= 1) UnlockAchievment("BROCULA_BOX_DEPOSIT_01");
    }

    public void HandleChickenThrowing()
    {
        ChickenThrowing++;
        // Sends progress only at 5, 10, …, 45; reaching 50 goes to the unlock below instead.
        if (ChickenThrowing < 50 && ChickenThrowing % 5 == 0) ShowProgressBar("BROCULA_CHICKEN_THROWING", ChickenThrowing, 50);

        if (ChickenThrowing == 50)
        {
            UnlockAchievment("BROCULA_CHICKEN_THROWING");
        }
    }

    public void HandleBloodSucking()
    {
        BloodSucking++;

        // The first branch only fires at 5, the second at 15, 20, …, 95; values of 10 and 100 skip
        // progress and reach the exact-match unlocks below.
        if (BloodSucking < 10 && BloodSucking % 5 == 0) ShowProgressBar("BROCULA_BLOOD_SUCKING_10", BloodSucking, 10);
        else if(BloodSucking > 10 && BloodSucking < 100 && BloodSucking % 5 == 0) ShowProgressBar("BROCULA_BLOOD_SUCKING_100", BloodSucking, 100);

        switch (BloodSucking)
        {
            case 1:
                UnlockAchievment("BROCULA_BLOOD_SUCKING_01");
                break;
            case 10:
                UnlockAchievment("BROCULA_BLOOD_SUCKING_10");
                break;
            case 100:
                UnlockAchievment("BROCULA_BLOOD_SUCKING_100");
                break;
        }
    }

    /// <summary>
    /// CustomersServed is added before the venue check, so an unknown place name still counts
    /// customers but changes no venue counter.
    /// </summary>
    public void HandleWork(string _placeName, int _customersServed, float _rating, int _moneyEarned)
    {
        CustomersServed += _customersServed;

        switch (_placeName)
        {
            case "Garage":
                TotalMoneyEarnedFromGarage += _moneyEarned;
                TimesWorkedAtGarage++;

                // A rating of 3 or more counts toward the ten 3-star shifts; the bar shows each
                // count from 1 to 10.
                if(_rating >= 3)
                {
                    TimesBroculaGot3StarRatingAtGarage++;
                    if(TimesBroculaGot3StarRatingAtGarage > 0 && TimesBroculaGot3StarRatingAtGarage <= 10) ShowProgressBar("BROCULA_GARAGE_3_STAR", TimesBroculaGot3StarRatingAtGarage, 10);
                }

                // Compares the float rating to exactly 5, so 4.9 does not count as a best shift.
                if(_rating == 5)
                {
                    TimesBroculaGot5StarRatingAtGarage++;
                    UnlockAchievment("BROCULA_GARAGE_BEST");
                }

                if (TimesBroculaGot3StarRatingAtGarage == 10) UnlockAchievment("BROCULA_GARAGE_3_STAR");
                // Both counters equal 1 only when the first garage shift was also its first 3-star
                // rating, which earns FIRST_TRY.
                if(TimesWorkedAtGarage == 1)
                {
                    UnlockAchievment("BROCULA_GARAGE_01");
                    if (TimesBroculaGot3StarRatingAtGarage == 1)
                    {
                        UnlockAchievment("BROCULA_GARAGE_FIRST_TRY");
                    }
                }
                break;
            case "Coffee Shop":
                TotalMoneyEarnedFromCoffeeShop += _moneyEarned;
                TimesWorkedAtCoffeeShop++;

                if (_rating >= 3)
                {
                    TimesBroculaGot3StarRatingAtCoffeeShop++;
                    if (TimesBroculaGot3StarRatingAtCoffeeShop > 0 && TimesBroculaGot3StarRatingAtCoffeeShop <= 10) ShowProgressBar("BROCULA_COFFEE_SHOP_3_STAR", TimesBroculaGot3StarRatingAtCoffeeShop, 10);
                }

                if (_rating == 5)
                {
                    TimesBroculaGot5StarRatingAtCoffeeShop++;
                    UnlockAchievment("BROCULA_COFFEE_SHOP_BEST");
                }

                if (TimesBroculaGot3StarRatingAtCoffeeShop == 10) UnlockAchievment("BROCULA_COFFEE_SHOP_3_STAR");
                if (TimesWorkedAtCoffeeShop == 1) {
                    UnlockAchievment("BROCULA_COFFEE_SHOP_01");
                    if (TimesBroculaGot3StarRatingAtCoffeeShop == 1)
                    {
                        UnlockAchievment("BROCULA_COFFEE_SHOP_FIRST_TRY");
                    }
                }
                break;
            case "Restaurant":
                TotalMoneyEarnedFromRestaurant += _moneyEarned;
                TimesWorkedAtRestaurant++;

                if (_rating >= 3)
                {
                    TimesBroculaGot3StarRatingAtRestaurant++;
                    if (TimesBroculaGot3StarRatingAtRestaurant > 0 && TimesBroculaGot3StarRatingAtRestaurant <= 10) ShowProgressBar("BROCULA_RESTAURANT_3_STAR", TimesBroculaGot3StarRatingAtRestaurant, 10);
                }

                if (_rating == 5)
                {
                    TimesBroculaGot5StarRatingAtRestaurant++;
                    UnlockAchievment("BROCULA_RESTAURANT_BEST");
                }

                if (TimesBroculaGot3StarRatingAtRestaurant == 10) UnlockAchievment("BROCULA_RESTAURANT_3_STAR");
                // Both counters equal 1 only when the first restaurant shift was rated 3 or more.
                if (TimesWorkedAtRestaurant == 1 && TimesBroculaGot3StarRatingAtRestaurant == 1) {
                    UnlockAchievment("BROCULA_RESTAURANT_FIRST_TRY");
                }
                break;
        }

        // Checked after the venue switch, so any shift that completes the set of three venues
        // unlocks these, whichever venue it was at.
        if (TimesWorkedAtGarage >= 1 && TimesWorkedAtCoffeeShop >= 1 && TimesWorkedAtRestaurant >= 1)
        {
            UnlockAchievment("BROCULA_PART_TIMER");
        }

        if (TimesWorkedAtGarage >= 10 && TimesWorkedAtCoffeeShop >= 10 && TimesWorkedAtRestaurant >= 10)
        {
            UnlockAchievment("BROCULA_FULL_TIME_PART_TIMER");
        }

        // Sums the three venue totals and does not read TotalMoneyEarned, which only
        // HandleMoneyEarned changes.
        if(TotalMoneyEarnedFromGarage + TotalMoneyEarnedFromCoffeeShop + TotalMoneyEarnedFromRestaurant >= 10000)
        {
            UnlockAchievment("BROCULA_MONEY_EARNED_10000");
        }

        // At 500 the bar shows 500/500 and the unlock below is also requested; above 500 only the
        // unlock is repeated.
        if(CustomersServed > 0 && CustomersServed <= 500) ShowProgressBar("BROCULA_CUSTOMER_COUNT_500", CustomersServed, 500);
        if (CustomersServed >= 500) UnlockAchievment("BROCULA_CUSTOMER_COUNT_500");
    }

    public void HandleSeeds(string _seedName)
    {
        // Counts every call, even seed names that match no case.
        TotalSeedsSown++;
        switch (_seedName)
        {
            case "Onion Seeds":
                OnionSeeds++;
                // Each seed type sends progress at multiples of 5 up to 50 and unlocks exactly at
                // the 50th sowing.
                if(OnionSeeds <= 50 && OnionSeeds % 5 == 0) ShowProgressBar("BROCULA_ONION_FARMER", OnionSeeds, 50);
                if (OnionSeeds == 50) UnlockAchievment("BROCULA_ONION_FARMER");
                
                break;
            case "Wheat Seeds":
                WheatSeeds++;
                if(WheatSeeds <= 50 && WheatSeeds % 5 == 0) ShowProgressBar("BROCULA_WHEAT_FARMER", WheatSeeds, 50);
                if (WheatSeeds == 50) UnlockAchievment("BROCULA_WHEAT_FARMER");
                break;
            case "Grape Seeds":
                GrapeSeeds++;
                if(GrapeSeeds <= 50 && GrapeSeeds % 5 == 0) ShowProgressBar("BROCULA_GRAPE_FARMER", GrapeSeeds, 50);
                if (GrapeSeeds == 50) UnlockAchievment("BROCULA_GRAPE_FARMER");
                break;
            case "Carrot Seeds":
                CarrotSeeds++;
                if(CarrotSeeds <= 50 && CarrotSeeds % 5 == 0) ShowProgressBar("BROCULA_CARROT_FARMER", CarrotSeeds, 50);
                if (CarrotSeeds == 50) UnlockAchievment("BROCULA_CARROT_FARMER");
                break;
            case "Radish Seeds":
                RadishSeeds++;
                if(RadishSeeds <= 50 && RadishSeeds % 5 == 0) ShowProgressBar("BROCULA_RADISH_FARMER", RadishSeeds, 50);
                if (RadishSeeds == 50) UnlockAchievment("BROCULA_RADISH_FARMER");
                break;
            case "Watermelon Seeds":
                WatermelonSeeds++;
                if(WatermelonSeeds <= 50 && WatermelonSeeds % 5 == 0) ShowProgressBar("BROCULA_WATERMELON_FARMER", WatermelonSeeds, 50);
                if (WatermelonSeeds == 50) UnlockAchievment("BROCULA_WATERMELON_FARMER");
                break;
            case "Pumpkin Seeds":
                PumpkinSeeds++;
                if (PumpkinSeeds <= 50 && PumpkinSeeds % 5 == 0) ShowProgressBar("BROCULA_PUMPKIN_FARMER", PumpkinSeeds, 50);
                if (PumpkinSeeds == 50) UnlockAchievment("BROCULA_PUMPKIN_FARMER");
                break;
            case "Cabbage Seeds":
                CabbageSeeds++;
                if (CabbageSeeds <= 50 && CabbageSeeds % 5 == 0) ShowProgressBar("BROCULA_CABBAGE_FARMER", CabbageSeeds, 50);
                if (CabbageSeeds == 50) UnlockAchievment("BROCULA_CABBAGE_FARMER");
                break;

        }

        // Once all eight seed types have been sown, every later sowing requests CURIOUS_FARMER
        // again.
        if(OnionSeeds > 0 && WheatSeeds > 0 && GrapeSeeds > 0 && CarrotSeeds > 0 && RadishSeeds > 0 && WatermelonSeeds > 0 && PumpkinSeeds > 0 && CabbageSeeds > 0)
        {
            HandleCuriousFarmer();
        }
    }

    public void HandleHarvest(string _cropName)
    {
        // Harvest counters have no progress bars; each crop unlocks only on its 50th harvest.
        TotalCropsHarvested++;
        switch (_cropName)
        {
            case "Onion":
                Onion++;
                if (Onion == 50) UnlockAchievment("BROCULA_ONION_HARVESTER");
                break;
            case "Wheat":
                Wheat++;
                if (Wheat == 50) UnlockAchievment("BROCULA_WHEAT_HARVESTER");
                break;
            case "Grapes":
                Grapes++;
                if (Grapes == 50) UnlockAchievment("BROCULA_GRAPE_HARVESTER");
                break;
            case "Carrot":
                Carrot++;
                if (Carrot == 50) UnlockAchievment("BROCULA_CARROT_HARVESTER");
                break;
            case "Radish":
                Radish++;
                if (Radish == 50) UnlockAchievment("BROCULA_RADISH_HARVESTER");
                break;
            case "Watermelon":
                Watermelon++;
                if (Watermelon == 50) UnlockAchievment("BROCULA_WATERMELON_HARVESTER");
                break;
            case "Pumpkin":
                Pumpkin++;
                if (Pumpkin == 50) UnlockAchievment("BROCULA_PUMPKIN_HARVESTER");
                break;
            case "Cabbage":
                Cabbage++;
                if (Cabbage == 50) UnlockAchievment("BROCULA_CABBAGE_HARVESTER");
                break;
        }
        
        // Once all eight crops have been harvested, every later harvest requests PRO_FARMER again.
        if(Onion > 0 && Wheat > 0 && Grapes > 0 && Carrot > 0 && Radish > 0 && Watermelon > 0 && Pumpkin > 0 && Cabbage > 0)
        {
            HandleProFarmer();
        }
    }

    void HandleCuriousFarmer()
    {
        UnlockAchievment("BROCULA_CURIOUS_FARMER");
    }

    void HandleProFarmer()
    {
        UnlockAchievment("BROCULA_PRO_FARMER");
    }

    /// <summary>
    /// _total can be more than one, so each tier matches when this call reaches or passes it: a
    /// jump from 8 to 12 unlocks the 10 tier.
    /// </summary>
    public void HandleTreesCut(int _total)
    {
        // An empty string means no tier was crossed, and the check at the end skips the unlock.
        string id = "";
        TreesCut += _total;

        // Progress is sent only when the new total lands on a multiple of 5, so a jump from 8 to
        // 12 sends no bar.
        if (TreesCut > 1 && TreesCut <= 10) {
            if (TreesCut % 5 == 0) {
    
                ShowProgressBar("BROCULA_WOODCUTTER_02", TreesCut, 10);
            }
        }
        else if (TreesCut > 10 && TreesCut <= 100)
        {
            if (TreesCut % 5 == 0) ShowProgressBar("BROCULA_WOODCUTTER_03", TreesCut, 100);
        }
        else if (TreesCut > 100 && TreesCut <= 1000)
        {
            if (TreesCut % 5 == 0) ShowProgressBar("BROCULA_WOODCUTTER_04", TreesCut, 1000);
        }

        // Only the first matching case sets id, so one call unlocks at most one tier; a jump from
        // 0 to 15 matches the first case and picks WOODCUTTER_01.
        switch (TreesCut)
        {
            // TreesCut - _total is the count before this call, so each guard means this tier was
            // crossed during this call.
            case >= 1 when TreesCut - _total < 1:
                id = "BROCULA_WOODCUTTER_01";
                break;
            case >= 10 when TreesCut - _total < 10:
                id = "BROCULA_WOODCUTTER_02";
                break;
            case >= 100 when TreesCut - _total < 100:
                id = "BROCULA_WOODCUTTER_03";
                break;
            case >= 1000 when TreesCut - _total < 1000:
                id = "BROCULA_WOODCUTTER_04";
                break;
        }

        if(id != "")
        {
            UnlockAchievment(id);
        }
    }

    public void HandleFishing()
    {
        string id = "";
        FishCaught ++;

        // Progress starts at 2; at 30 the bar shows 30/50 toward FISHING_03.
        if (FishCaught > 1 && FishCaught <= 10)
        {
            ShowProgressBar("BROCULA_FISHING_02", FishCaught, 10);
        }
        else if(FishCaught > 10 && FishCaught <= 50)
        {
            ShowProgressBar("BROCULA_FISHING_03", FishCaught, 50);
        }

        switch (FishCaught)
        {
            case 1:
                id = "BROCULA_FISHING_01";
                break;
            case 10:
                id = "BROCULA_FISHING_02";
                break;
            case 50:
                id = "BROCULA_FISHING_03";
                break;
        }

        if (id != "")
        {
            UnlockAchievment(id);
        }
    }

    /// <summary>
    /// Codes 1 to 5 stand for mayor, farmer, librarian, butcher and witch; other numbers set no
    /// flag and only repeat the combined check.
    /// </summary>
    public void HandleTalktingToPeople(int _person)
    {
        switch (_person)
        {
            case 1:
                TalkedToMayor = true;
                UnlockAchievment("BROCULA_TALKEDTOMAYOR");
                break;
            case 2:
                TalkedToFarmer = true;
                UnlockAchievment("BROCULA_TALKEDTOFARMER");
                break;
            case 3:
                TalkedToLibrarian = true;
                UnlockAchievment("BROCULA_TALKEDTOLIBRARIAN");
                break;
            case 4:
                TalkedToButcher = true;
                UnlockAchievment("BROCULA_TALKEDTOBUTCHER");
                break;
            case 5:
                TalkedToWitch = true;
                UnlockAchievment("BROCULA_TALKEDTOWITCH");
                break;
        }

        // True only after all five flags are set, in any order; from then on each call requests
        // the same unlock again.
        if(TalkedToMayor && TalkedToFarmer && TalkedToLibrarian && TalkedToButcher && TalkedToWitch)
        {
            UnlockAchievment("BROCULA_TALK_OF_THE_TOWN");
        }
    }

    public void HandleCatPetting()
    {
        string id = "";
        // Despite the method name, this increments CatFeeding, whose milestones are 1, 5, 10 and
        // 50.
        CatFeeding++;

        // Progress always names the next tier: at 3 it shows 3/5, at 8 it shows 8/10.
        if (CatFeeding > 1 && CatFeeding <= 5)
        {
            ShowProgressBar("BROCULA_CATFEEDER_02", CatFeeding, 5);
        }
        else if (CatFeeding > 5 && CatFeeding <= 10)
        {
            ShowProgressBar("BROCULA_CATFEEDER_03", CatFeeding, 10);
        }
        else if (CatFeeding > 10 && CatFeeding <= 50)
        {
            ShowProgressBar("BROCULA_CATFEEDER_04", CatFeeding, 50);
        }

        switch (CatFeeding)
        {
            case 1:
                id = "BROCULA_CATFEEDER_01";
                break;
            case 5:
                id = "BROCULA_CATFEEDER_02";
                break;
            case 10:
                id = "BROCULA_CATFEEDER_03";
                break;
            case 50:
                id = "BROCULA_CATFEEDER_04";
                break;
        }

        if (id != "")
        {
            UnlockAchievment(id);
        }
    }

    public void HandleLogDeposit()
    {

    }

    public void HandleStoneDeposit()
    {

    }

    public void HandleCastleUpgrade(int _upgradeStage)
    {
        string id = "";
        // Stages 1 to 4 map to CASTLE_01 to CASTLE_04; any other stage leaves id as an empty
        // string, which is still passed on.
        switch (_upgradeStage)
        {
            case 1:
                id = "BROCULA_CASTLE_01";
                break;
            case 2:
                id = "BROCULA_CASTLE_02";
                break;
            case 3:
                id = "BROCULA_CASTLE_03";
                break;
            case 4:
                id = "BROCULA_CASTLE_04";
                break;
        }

        Debug.Log("UNLOCKING: " + id);
        UnlockAchievment(id);
    }

    public void HandleFirstTimeWakeUp()
    {
        Debug.Log("WakeUp Acheivvement Called");
        UnlockAchievment("BROCULA_DEAD_OR_ALIVE");
    }

    public void HandleChurchUpgrade(int _upgradeStage)
    {
        UnlockAchievment("BROCULA_CHURCH_01");
    }

    /// <summary>
    /// Every unlock request goes through here; the Handle methods may call it many times for the
    /// same ID, so each backend gets repeats.
    /// </summary>
    private void UnlockAchievment(string _id)
    {
        if(isDemo)
        {
            Debug.Log("Demo Operation Sets Flags");
            return;
        }
        switch (achievementSystem)
        {
            case AchievementSystem.Steam:
                UnlockSteamAchievment(_id);
                break;
            case AchievementSystem.XBox:
                UnlockXBoxAchievement(_id);
                break;
            case AchievementSystem.iOS:
                UnlockIOSAchievment(_id);
                break;
            case AchievementSystem.PS:
                break;

        }
    }

    /// <summary>
    /// Passes the ID to XBoxAchievements.current, which must refer to an object; unlike the Steam
    /// path, exceptions are not caught here.
    /// </summary>
    private void UnlockXBoxAchievement(string _id)
    {

        XBoxAchievements.current.HandleXboxAchievement(_id);
    }

    /// <summary>
    /// Errors from the platform call are caught and logged, so a failure here never stops the
    /// calling Handle method.
    /// </summary>
    void ShowProgressBar(string _id, int _curr, int _max)
    {

        if (isDemo)
        {
            Debug.Log("Demo Operation Sets Flags");
            return;
        }
        try
        {
            if (achievementSystem == AchievementSystem.Steam)
            {
                // The int values are cast to uint as required by the Steamworks call; callers here
                // only pass positive counts and maxima.
                Steamworks.SteamUserStats.IndicateAchievementProgress(_id, (uint)_curr, (uint)_max);
            }
            if (achievementSystem == AchievementSystem.iOS)
            {
                ShowiOSProgressBar(_id, _curr, _max);
            }
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    private void UnlockSteamAchievment(string _id)
    {
        try
        {
            bool isAchieved = false;
            // Reads the current unlock state first, so repeated requests for an achievement that
            // is already unlocked make no writes.
            Steamworks.SteamUserStats.GetAchievement(_id, out isAchieved);
            Debug.Log(isAchieved);
            if (!isAchieved)
            {
                Steamworks.SteamUserStats.SetAchievement(_id);
                // SetAchievement only changes the local state; StoreStats is needed to send it to
                // Steam.
                Steamworks.SteamUserStats.StoreStats();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    private void ShowiOSProgressBar(string _id, int _curr, int _max)
    {
        
    }

    private void UnlockIOSAchievment(string _id)
    {
        
    }

    /// <summary>
    /// Only logs whether authentication succeeded; it changes no state.
    /// </summary>
    void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated, checking achievements");
        }
        else
            Debug.Log("Failed to authenticate");
    }
}
