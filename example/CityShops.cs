// A part of the main city: the clinic's opening, the NPC with dialogs and a quest with its arrow, the shops with the hardware shop's tutorial, a crafting station, a chest, a placement table, the unlock screen.
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// Builds the city's talking and trading places along the street at x 10 to 60, plus the hardware
/// shop at 235. It keeps references to them in public statics for tests and `show`, and prints
/// their state. Build's order matters: the dialog box comes first, because Talk hands every new
/// dialog to it through Speaks; the mayor comes next, and Clinic later reads his walker. Most
/// places are a Place trigger whose MarkerHandler is given the child object it opens, and all
/// crafting stations share one canvas that CraftingUI makes once. Clinic is outside Build and must
/// run after MayorNpc and after the city's bed exists. Show returns at once when the mayor was
/// never built.
/// </summary>
public static class CityShops
{
    // What the tests and `show` read.
    public static GameObject DialogPanel;
    public static Text DialogPage, DialogName;
    public static Button DialogNext;
    public static DialogManager MayorDialog, GrocerDialog;
    public static NPCHandler Mayor;
    public static Target QuestArrow;
    public static BuySellTalkManager ShopMenu;
    public static BuyCanvasManager Buy;
    public static SellCanvasManager Sell;
    public static CraftingInitiator Stove;
    public static TrunkItemsCanvasManager Chest;
    public static PlacementTable Table;
    /// <summary>
    /// The workbench's placement grid; Show counts its builtGameObjects as benches built.
    /// </summary>
    public static Placement Grid;
    public static UnlockSystemManager Unlocks;
    public static UnlockCategorySelector Categories;

    public static void Build()
    {
        // Both breads are edible: Toast restores 40 stamina against Bread's 30, and the stove
        // turns 2 Bread into 3 Toast.
        AddItem(new Item { name = "Bread", sprite = new Sprite(), SpaceRequired = 1, isEdible = true, StaminaGainedAfterEating = 30, Description = "Fresh from the oven." });
        AddItem(new Item { name = "Toast", sprite = new Sprite(), SpaceRequired = 1, isEdible = true, StaminaGainedAfterEating = 40 });
        // Must come first: Talk, used by the mayor and every store, passes each dialog to Speaks,
        // which reads DialogPanel and DialogButtons.
        DialogCanvas();
        MayorNpc(10);
        Shop(20);
        StoveStation(30);
        ChestBox(40);
        Workbench(50);
        UnlockBoard(60);
        // The hardware shop sits farther along, at 235, and needs a HardwareShopTutorialManager
        // already in the scene.
        HardwareShop(235);
    }

    // An object on the street at x (or inside a building, at y): a sprite, a trigger the player walks into, and its prompt.
    static MarkerHandler Place(string name, float x, GameObject parent = null, float y = 0)
    {
        // Parented under parent when one is given and placed at (x, y), with a blank sprite and a
        // 3 by 2 trigger centred on the object.
        var go = Obj(name, parent);
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite();
        var trigger = go.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true; trigger.size = new Vector2(3, 2);
        // Callers fill the returned MarkerHandler's GameObjectToBeEnabled with what the place
        // opens.
        return go.AddComponent<MarkerHandler>();
    }

    /// <summary>
    /// Wraps the page strings in a Dialog, one page per string.
    /// </summary>
    public static Dialog Pages(params string[] text) => new Dialog { text = text };

    // The dialog box every townsperson talks through: name, page, and the touch Next and Cancel buttons,
    // which drive every dialog shown in it (Speaks).
    static DialogCanvasEventHandler DialogButtons;
    static void DialogCanvas()
    {
        DialogPanel = Obj("DialogCanvas", Hud, false);
        DialogName = Txt("Name", DialogPanel);
        DialogPage = Txt("Page", DialogPanel);
        DialogNext = Add<Button>("Next", DialogPanel);
        DialogButtons = Add<DialogCanvasEventHandler>("DialogButtons", DialogPanel);
        // Starts with no dialogs; Speaks grows this array by one for each dialog.
        DialogButtons.dialogManagers = new DialogManager[0];
        // Next and Cancel both call into the one DialogCanvasEventHandler that holds every dialog.
        DialogNext.onClick.AddListener(DialogButtons.NextButtonClick);
        Add<Button>("Cancel", DialogPanel).onClick.AddListener(DialogButtons.CancelButtonClick);
    }

    public static DialogManager Talk(GameObject npc, string name, params Dialog[] dialogs)
    {
        // The dialog is a child of the NPC named after them, e.g. MayorDialog. It is added to the
        // scene's DialogManagerCollection, which must exist, so lookups by NPCName find it.
        var dialog = Add<DialogManager>(name + "Dialog", npc, false);
        dialog.NPCName = name; dialog.CharacterDialogs = dialogs;
        Speaks(dialog);
        Object.FindObjectOfType<DialogManagerCollection>().dialogManagers.Add(dialog);
        return dialog;
    }
    // A dialog shown in the dialog box (built with this part).
    public static void Speaks(DialogManager dialog)
    {
        // Every dialog shares the one panel and its page and name texts.
        dialog.DialogPanel = DialogPanel; dialog.DialogText = DialogPage; dialog.NPCNameText = DialogName;
        if (DialogButtons != null) // a city built without this part (a test of another part) has no box buttons
            DialogButtons.dialogManagers = DialogButtons.dialogManagers.Append(dialog).ToArray();
    }

    // The mayor's first talk asks for 2 logs (the store sells them), whatever the player holds: its
    // end completes task 002, unlocks the garage, drops a Work Permit where he stands and moves him on to his
    // reminder; from then on, coming by with the logs, the quest dialog's last page takes them, unlocks the
    // coffee shop and the restaurant and the farmer's prompt; its quest arrow hides and the mayor moves on.
    public static void MayorNpc(float x)
    {
        var marker = Place("Mayor", x);
        var npc = marker.gameObject;
        Walker(npc, 2); // the clinic's opening sends him to his second day place
        // The Work Permit takes no inventory space.
        AddItem(new Item { name = "Work Permit", sprite = new Sprite(), SpaceRequired = 0 });
        var firstRun = Add<MayorFirstRun>("MayorFirstRun", npc, false);
        firstRun.WorkPermitPrefab = Pickable("Work Permit", 1, Prefab("WorkPermit"));
        // The four dialogs are indexed 0 ask, 1 reminder, 2 quest and 3 closing. The checker shows
        // 2 with 2 Logs and 1 without, the quest manager's DialogNum is 2, and MayorSecondRun
        // starts at 1.
        var ask = Pages("Welcome to town!", "Could you bring me 2 logs? The store sells them.");
        // Ending the first dialog enables firstRun, which holds the permit drop, the completion of
        // task 002 and the switch to the reminder.
        ask.GMToEnable = firstRun.gameObject;
        // hasQuest with questString BRING_LOGS ties these pages to the NPCQuestManager of the same
        // QuestName below.
        var quest = new Dialog { text = new[] { "Two logs! Just what the town hall needed.", "Thank you." }, hasQuest = true, questString = "BRING_LOGS" };
        MayorDialog = Talk(npc, "Mayor", ask, Pages("Two logs, remember? The store sells them."), quest, Pages("Enjoy the town."));
        firstRun.gameObject.AddComponent<CompleteTask>().TaskId = "002";
        var reminder = firstRun.gameObject.AddComponent<MayorSecondRun>();
        reminder.dialogManager = MayorDialog; reminder.CurrentQuestDialogNum = 1;
        MayorDialog.gameObject.AddComponent<NPCAchievmentTracker>().PersonId = 1;
        // The mayor's marker opens his dialog object.
        marker.GameObjectToBeEnabled = MayorDialog.gameObject;
        Mayor = npc.AddComponent<NPCHandler>();
        Mayor.dialogManager = MayorDialog;
        // The quest asks for 2 Log, the same count the checker tests.
        Mayor.nPCQuestManagers = new List<NPCQuestManager> { new NPCQuestManager { QuestName = "BRING_LOGS", DialogNum = 2, isNotDoneByNPCManager = true,
            hasQuestItems = true, questItems = new List<QuestItems> { new QuestItems { ItemName = "Log", ItemQuantity = 2 } } } };
        var checker = npc.AddComponent<ObjectToDialogChecker>();
        checker.dialogManager = MayorDialog; checker.ItemName = "Log"; checker.ItemQuantity = 2;
        checker.SuccessDialogNumber = 2; checker.FailDialogNumber = 1;

        QuestArrow = Add<Target>("QuestArrow", npc);
        QuestArrow.enabled = false; // shown by a door out (ExitAndEnterManager) once the doctor's dialog has set it on
        // The hidden LogsQuestDone child holds the quest's three end components and is set as the
        // quest dialog's GMToEnable.
        quest.GMToEnable = Obj("LogsQuestDone", npc, false);
        quest.GMToEnable.AddComponent<PillarTutorialEnd>().dialogManager = MayorDialog;
        quest.GMToEnable.AddComponent<ShowTarget>().TargetToHide = QuestArrow;
        quest.GMToEnable.AddComponent<MayorSecondRunEnd>(); // its FarmerMarkerHandler: CityLife's farmer
        // The scene's QuestTracker must exist; it receives the end object, the mayor's marker and
        // the arrow as one more quest to track.
        var tracker = Object.FindObjectOfType<QuestTracker>();
        tracker.GameObjects.Add(quest.GMToEnable);
        tracker.markerHandlers.Add(marker);
        tracker.arrowTargets.Add(new TargetObjects { target = QuestArrow });
    }

    // A townsperson who walks between day places, all here: where he stands.
    static CharacterController Walker(GameObject npc, int places)
    {
        // Adds movement, pathing and an animator to the NPC, plus one placeholder transform at its
        // current position.
        var walker = npc.AddComponent<CharacterController>();
        walker.aIPath = npc.AddComponent<AIPath>();
        walker.aIDestinationSetter = npc.AddComponent<AIDestinationSetter>();
        walker.animator = npc.AddComponent<Animator>();
        var here = Obj(npc.name + "Place");
        here.transform.position = npc.transform.position;
        // The same transform is repeated places times, and the chained assignment gives the day
        // and night fields one shared array. With places 2, the mayor's list is [MayorPlace,
        // MayorPlace].
        walker.multipleDayDestinations = walker.multipleNightDestinations = Enumerable.Repeat(here.transform, places).ToArray();
        return walker;
    }

    // The clinic, a building: its street door at x -3, its inside at y 200. On a new game DoctorFirstRun
    // puts the player in its bed (0, 200) asleep; the doctor's drip clip ends in ResetDoctorDripAnimation, 3 s
    // later holding StoryRun/Interact 2 s wakes the player, and the clock stops. The doctor (-1.5, 200) talks
    // (Marker/Interact); his dialog's end holds DoctorFirstRunEnd and starts the clock again. The inside door
    // by the bed (0.5, 200; the player wakes on it) leads out onto the street at x 0, where the quest arrows
    // show again (Exit/Interact).
    public const float ClinicBedX = 0, DoctorX = -1.5f, ClinicY = 200, ClinicExitX = 0.5f;
    /// <summary>
    /// Set by Clinic; Show reads the opening through it and skips the clinic line while it is null.
    /// </summary>
    public static DoctorFirstRun Opening;
    public static void Clinic()
    {
        // The street door at x -3 and the inside exit at (0.5, 200) are built by CityLife's door
        // helper with the place name Clinic.
        var door = CityLife.Door("ClinicDoor", -3, 0, EnterOrExit.Enter, "Clinic");
        var exit = CityLife.Door("ClinicExit", ClinicExitX, ClinicY, EnterOrExit.Exit, "Clinic");
        // Only the street door is marked inside; it sends the player to the exit door.
        door.isInside = true;
        door.ExitPoint = exit.transform;
        exit.ExitPoint = Obj("ClinicOutside").transform; // the street's start, x 0
        // The bed is a Place inside the building at (0, 200), and its prompt starts disabled.
        var bed = Place("ClinicBed", ClinicBedX, null, ClinicY);
        bed.enabled = false;
        // First throws when no MarkerHandler is named Bed, so the city's bed must be built before
        // the clinic.
        bed.GameObjectToBeEnabled = Object.FindObjectsOfType<MarkerHandler>().First(m => m.name == "Bed").GameObjectToBeEnabled; // sleeps as the bed does
        var marker = Place("Doctor", DoctorX, null, ClinicY);
        var doctor = marker.gameObject;
        // The doctor's end object carries DoctorFirstRunEnd and a clock manager with StopTime
        // false, the counterpart of ClockStopper below with StopTime true.
        var end = Obj("DoctorFirstRunEnd", doctor, false);
        var runEnd = end.AddComponent<DoctorFirstRunEnd>();
        runEnd.Doctor = doctor; runEnd.ClinicBed = bed.gameObject;
        end.AddComponent<TutorialClockManager>().StopTime = false;
        var visit = Pages("You're awake! You fainted in the street.", "The mayor wants to see you at the town hall.");
        visit.GMToEnable = end;
        // The doctor's marker opens his dialog.
        marker.GameObjectToBeEnabled = Talk(doctor, "Doctor", visit).gameObject;

        var stage = Opening = Add<DoctorFirstRun>("ClinicOpening");
        stage.gameObject.AddComponent<Animator>();
        ClipEvent(stage.gameObject, "ResetDoctorDripAnimation", 3f, "ShowDoctor");
        stage.NewPlayerLocation = bed.transform;
        stage.Doctor = doctor;
        // Walker(doctor, 3) puts the doctor's placeholder where he stands, (-1.5, 200), and that
        // first day destination is his new location.
        stage.NewDoctorLocation = Walker(doctor, 3).multipleDayDestinations[0];
        stage.BedSpriteRenderer = bed.GetComponent<SpriteRenderer>(); stage.BroculaSleepingSprite = new Sprite();
        stage.Player = Player.gameObject;
        stage.DoctorTutorialIndicator = Obj("DoctorIndicator", doctor, false);
        stage.FirstRunCanvas = Obj("FirstRunCanvas", Hud, false);
        stage.Fire1Button = Img("HoldInteract", stage.FirstRunCanvas);
        // The hold prompt starts at fill 0; Show prints its fill while the first-run canvas is
        // active.
        stage.Fire1Button.fillAmount = 0;
        stage.DoorBlocker = Obj("ClinicDoorBlocker", null, false);
        stage.DoorBlocker.AddComponent<BoxCollider2D>();
        // The blocker sits on the street at x -4.5 (DoctorX - 3), 1.5 to the left of the clinic
        // door at -3.
        stage.DoorBlocker.transform.position = new Vector3(DoctorX - 3, 0, 0);
        stage.ClockStopper = Obj("ClockStopper", null, false);
        stage.ClockStopper.AddComponent<TutorialClockManager>().StopTime = true;
        stage.BatGameObjects = new List<GameObject> { Obj("ClinicBats", null, false) };
        stage.BatGoAwayObjects = new List<GameObject> { Obj("BatsFlyAway", null, false) };
        // No bat animators are given; each bat list holds a single object.
        stage.BatAnimators = new List<Animator>();
        stage.MayorObj = Mayor.gameObject;
        // The mayor's start location is his Walker placeholder, so MayorNpc must have run first.
        stage.MayorStartLocation = Mayor.GetComponent<CharacterController>().multipleDayDestinations[0];
    }

    // The general store: Interact opens Buy / Talk / Sell; Buy and Sell hold BuyManager/Buy.
    public static void Shop(float x)
    {
        // The grocer sells Bread for 10 and Log and Stone for 4 each; Store builds his menu, his
        // talk and his buy screen.
        var menu = ShopMenu = Store("GeneralStore", x, "Grocer", "General store", Pages("Fresh bread every morning.", "Logs and stones too, for builders."), ("Bread", 10), ("Log", 4), ("Stone", 4));
        // The grocer's DialogManager is on the talk opener object that Store created.
        GrocerDialog = menu.dialogOpener.GetComponent<DialogManager>();
        var buy = Buy = menu.buyManagerOpener.GetComponent<BuyCanvasManager>();
        // Store turns on only Buy and Talk; the grocer also gets Sell.
        menu.ShowSell = true;

        // The sell screen is a sibling of Buy under the grocer and reuses Buy's store name, row
        // prefab and money prefab.
        var sell = Sell = Add<SellCanvasManager>("Sell", menu.transform.parent.gameObject, false);
        // What the grocer buys: Apple at 5, Toast at 15.
        sell.buyItems = new List<BuyItem> { new BuyItem { ItemName = "Apple", Price = 5 }, new BuyItem { ItemName = "Toast", Price = 15 } };
        sell.ItemsPerColumn = 5;
        sell.BuyCanvas = Obj("SellCanvas", null, false);
        sell.PanelParent = Obj("Panels", sell.gameObject);
        sell.StoreText = Txt("Store", sell.BuyCanvas); sell.TotalPrice = Txt("Total", sell.BuyCanvas); sell.StoreName = buy.StoreName;
        sell.ItemDescriptionBox = Txt("Description", sell.BuyCanvas); sell.ItemStatsBox = Txt("Stats", sell.BuyCanvas);
        sell.BuySlider = Add<Slider>("Slider", sell.BuyCanvas); sell.SliderFill = Obj("Fill", sell.BuyCanvas, false);
        sell.BuyListItemPanelPrefab = buy.BuyListItemPanelPrefab; sell.MoneyConsumedPrefab = buy.MoneyConsumedPrefab;
        // Only from here on does the menu know its sell screen.
        menu.sellManagerOpener = sell.gameObject;
    }

    // The hardware shop (x 235, past Bat's roost): Interact opens Talk / Buy, the town's tools. It
    // holds the hardware shop's tutorial, whose quest arrow and indicator show when the first Stone Axe breaks.
    public static BuySellTalkManager HardwareMenu;
    public static void HardwareShop(float x)
    {
        // The smith sells Stone Axe at 20 and Pick Axe at 25.
        HardwareMenu = Store("HardwareShop", x, "Smith", "Hardware shop", Pages("Axes and picks wear out. I sell new ones."), ("Stone Axe", 20), ("Pick Axe", 25));
        // Moves the scene's hardware shop tutorial under the smith, keeping its local values; Show
        // finds it there again with GetComponentInChildren.
        Object.FindObjectOfType<HardwareShopTutorialManager>().transform.SetParent(HardwareMenu.transform.parent, false);
    }

    // A store on the street at x: its keeper's menu (Talk / Buy), his talk and the buy screen of what he sells.
    static BuySellTalkManager Store(string name, float x, string person, string storeName, Dialog talk, params (string item, int price)[] sold)
    {
        var marker = Place(name, x);
        var keeper = marker.gameObject;
        // The menu is a child of the keeper and is what the marker opens.
        var menu = Add<BuySellTalkManager>("Menu", keeper, false);
        marker.GameObjectToBeEnabled = menu.gameObject;
        menu.markerHandler = marker;
        menu.ShowBuy = menu.ShowTalk = true;
        menu.BuySellTalkCanvas = Obj(name + "MenuCanvas", null, false);
        menu.BuySellTalkPanel = Obj("Panel", menu.BuySellTalkCanvas);
        foreach (var f in new[] { "BuyPanel", "SellPanel", "TalkPanel", "BuyArrow", "SellArrow", "TalkArrow" })
            typeof(BuySellTalkManager).GetField(f).SetValue(menu, Obj(f, menu.BuySellTalkPanel));
        menu.PersonNameText = Txt("Name", menu.BuySellTalkPanel);
        menu.PersonName = person;
        // The keeper's talk goes through Talk, so it joins the shared dialog box.
        menu.dialogOpener = Talk(keeper, person, talk).gameObject;

        // Each store gets one row prefab and one money prefab; the grocer's sell screen reuses
        // both.
        var row = Prefab("ShopRow");
        row.AddComponent<Image>();
        var li = row.AddComponent<BuyListItem>();
        li.ItemImage = Img("Icon", row); li.PlusImage = Img("Plus", row);
        li.ItemName = Txt("ItemName", row); li.ItemQuantity = Txt("Quantity", row); li.Price = Txt("Price", row);
        var money = Prefab("MoneyConsumed");
        money.AddComponent<Text>();

        var b = Obj("Buy", keeper, false);
        b.AddComponent<AudioSource>();
        var buy = b.AddComponent<BuyCanvasManager>();
        // Each sold item gets a pickable prefab named after it plus Drop, e.g. LogDrop; Show finds
        // lying copies by that name followed by (Clone).
        BuyItem Sold(string item, int price) => new BuyItem { ItemName = item, Price = price, ItemPrefab = Pickable(item, 1, Prefab(item + "Drop")) }; // dropped when the bag is full
        buy.buyItems = sold.Select(s => Sold(s.item, s.price)).ToList();
        buy.ItemsPerColumn = 5; buy.StoreName = storeName;
        buy.BuyCanvas = Obj("BuyCanvas", null, false);
        buy.PanelParent = Obj("Panels", b); buy.ItemPanel = Obj("Items", buy.PanelParent); // rows are built while BuyCanvas is off
        buy.StoreText = Txt("Store", buy.BuyCanvas); buy.TotalPrice = Txt("Total", buy.BuyCanvas);
        buy.ItemName = Txt("ItemName", buy.BuyCanvas); buy.ItemDescriptionBox = Txt("Description", buy.BuyCanvas);
        buy.ItemStatsBox = Txt("Stats", buy.BuyCanvas);
        buy.BuySlider = Add<Slider>("Slider", buy.BuyCanvas); buy.SliderFill = Obj("Fill", buy.BuyCanvas, false);
        buy.BuyListItemPanelPrefab = row; buy.MoneyConsumedPrefab = money;
        buy.scrollRect = Add<ScrollRect>("Scroll", buy.BuyCanvas);
        // The item rows scroll inside Panels: ItemPanel is the content and PanelParent the
        // viewport.
        buy.scrollRect.content = (RectTransform)buy.ItemPanel.transform; buy.scrollRect.viewport = (RectTransform)buy.PanelParent.transform;
        menu.buyManagerOpener = b;
        return menu;
    }

    // The crafting canvas every station shows (its references are copied from the original).
    public static CraftingInitiator CraftingUI()
    {
        // Returns the existing shared UI once one has been made, so only the first call builds it.
        var found = Object.FindObjectOfType<CraftingInitiatorOriginal>();
        if (found != null) return found.GetComponent<CraftingInitiator>();
        var ui = Obj("CraftingUI");
        ui.AddComponent<CraftingInitiatorOriginal>();
        var shared = ui.AddComponent<CraftingInitiator>();
        shared.isOriginal = true;
        shared.CraftingCanvas = Obj("CraftingCanvas", null, false);
        shared.CraftingCanvas.AddComponent<CraftingCanvasManager>(); // what force close looks for
        shared.CraftingCanvasName = Txt("Title", shared.CraftingCanvas);
        shared.contentArea = Obj("Recipes", shared.CraftingCanvas);
        // The progress bar canvas is a top-level object, not a child of the crafting canvas.
        shared.ProgressBarCanvas = Obj("ProgressBars");
        shared.scroll = Add<ScrollRect>("Scroll", shared.CraftingCanvas);
        shared.scroll.content = (RectTransform)shared.contentArea.transform;
        shared.PageNumPanel = Obj("Pages", shared.CraftingCanvas); shared.PageNumText = Txt("PageNum", shared.PageNumPanel);
        var desc = shared.craftinngItemListPanelManager = Add<CraftinngItemListPanelManager>("Desc", shared.CraftingCanvas);
        desc.ItemName = Txt("ItemName", desc.gameObject); desc.ItemImage = Img("ItemImage", desc.gameObject);
        desc.ContentArea = Obj("Ingredients", desc.gameObject);
        // Ingredient rows for the description panel: an icon, a name and a quantity.
        var line = desc.CraftingDescPanelPrefab = Prefab("Ingredient");
        line.AddComponent<Image>();
        var dp = line.AddComponent<CraftingDescPanel>();
        dp.ItemImage = Img("Icon", line); dp.ItemName = Txt("Name", line); dp.ItemQuantity = Txt("Quantity", line);
        return shared;
    }

    // A stove that cooks by itself while its fuel burns: tap Interact for the recipes, hold
    // Interact at its fire box (x + 3) for the fuels; Crafting/AddToCraft adds the selected row.
    public static void StoveStation(float x)
    {
        // Makes sure the shared crafting canvas exists before the stove is built.
        CraftingUI();
        var marker = Place("Stove", x);
        var station = marker.gameObject;
        station.AddComponent<CraftingParent>();
        // The crafter child holds the stove's initiator, its sound and its sprite, and both
        // progress bars appear at its position.
        var crafter = Obj("Crafter", station);
        crafter.AddComponent<AudioSource>();
        var stove = Stove = crafter.AddComponent<CraftingInitiator>();
        stove.CraftingInitiatorName = "Stove";
        var panel = stove.RecepiePanelPrefab = Prefab("RecipePanel");
        var rp = panel.AddComponent<CraftingRecepePanel>();
        rp.recepieImage = Img("Icon", panel); rp.CraftingItemBackground = Img("Background", panel);
        rp.recepieText = Txt("Name", panel); rp.countText = Txt("Count", panel); rp.addButton = Obj("Add", panel, false);
        var bar = stove.ProgressBarSliderPrefab = Prefab("ProgressBar");
        var progress = bar.AddComponent<CraftingProgress>();
        progress.slider = Add<Slider>("Slider", bar); progress.image = Img("Image", bar);
        stove.ProgressBarSliderLocation = crafter.transform;
        var toast = Prefab("Toast");
        toast.AddComponent<SpriteRenderer>();
        toast.AddComponent<BoxCollider2D>().isTrigger = true; // picked up where it drops, beside the player
        // Each toast copy carries quantity 1; Show counts them by the name Toast(Clone).
        toast.AddComponent<PickableItem>().item = new LightItem { name = "Toast", quantity = 1 };
        // Pie needs 5 Apple and has no prefab. Toast takes 2 Bread and yields RecepieQuantity 3,
        // with TimeToCook 1 for both.
        stove.recepies = new List<Recepie>
        {
            new Recepie { RecepieName = "Pie", TimeToCook = 1, recepieItems = new[] { new RecepieItem { ItemName = "Apple", ItemQuantity = 5 } }, extractedSkillPoints = new List<ExtractedSkillPoints>() },
            new Recepie { RecepieName = "Toast", TimeToCook = 1, RecepieQuantity = 3, RecepiePrefab = toast, recepieItems = new[] { new RecepieItem { ItemName = "Bread", ItemQuantity = 2 } }, extractedSkillPoints = new List<ExtractedSkillPoints>() },
        };
        // The marker opens this preinit object, which points at the stove, and the stove points
        // back at it.
        var preinit = Obj("Preinit", station, false);
        preinit.AddComponent<CraftingPreinit>().CraftingInitorObject = stove;
        stove.CraftingPreinitObject = preinit;
        marker.GameObjectToBeEnabled = preinit;

        // Needs fuel and runs on its own: a Log burns for 10 s and an Apple for 5 s, so 2 Logs
        // give 20 s of fuel, as Show prints it.
        stove.doesNeedFuel = stove.isAutonomous = true;
        stove.fuels = new List<Fuel> { new Fuel { FuelName = "Log", FuelBurnTime = 10 }, new Fuel { FuelName = "Apple", FuelBurnTime = 5 } };
        // The fire bar reuses the cooking bar prefab at the same spot.
        stove.FireProgressBarSliderPrefab = bar; stove.FireProgressBarSliderLocation = crafter.transform;
        stove.SpriteRenderOfObject = crafter.AddComponent<SpriteRenderer>();
        var fireBox = Place("FireBox", x + 3, station);
        // The fire box, at x + 3 (33 for the stove at 30), is a hold prompt that opens the fuel
        // screen.
        fireBox.isHold = true;
        fireBox.GameObjectToBeEnabled = Obj("Fuel", fireBox.gameObject, false);
        fireBox.GameObjectToBeEnabled.AddComponent<FuelManager>().craftingInitiator = stove;
    }

    // A chest: Interact opens it; Trunk/TransferOne, TransferAll, Switch (sides), Close.
    public static void ChestBox(float x)
    {
        var marker = Place("Chest", x);
        var go = marker.gameObject;
        go.AddComponent<AudioSource>();
        go.AddComponent<TrunkSoundManager>();
        var chest = Chest = go.AddComponent<TrunkItemsCanvasManager>();
        // Holds 20 space units and starts with 5 Bread and 2 Log.
        chest.isOriginal = true; chest.MaxSpaceInTrunk = 20;
        chest.TrunkItems = new List<LightItem> { new LightItem { name = "Bread", quantity = 5 }, new LightItem { name = "Log", quantity = 2 } };
        var opener = Obj("Opener", go, false);
        // The opener child, which the marker opens, points at the chest's manager.
        opener.AddComponent<TrunkOpener>().TrunkItemsCanvasManagerObject = chest;
        marker.GameObjectToBeEnabled = opener;

        var canvas = chest.TrunkCanvas = Obj("TrunkCanvas", null, false);
        chest.TrunkPanel = Obj("TrunkHighlight", canvas, false); chest.PlayerPanel = Obj("PlayerHighlight", canvas, false);
        chest.TrunkContentArea = Obj("TrunkContent", canvas); chest.InventoryContentArea = Obj("InventoryContent", canvas);
        chest.TabImage = Obj("Tab", canvas);
        chest.ThreeTogglePanelPrefab = Prefab("Row");
        var toggle = chest.TogglePrefab = Prefab("Toggle");
        toggle.AddComponent<Toggle>();
        Img("Icon", toggle).gameObject.AddComponent<ItemImageManager>();
        Txt("Quantity", toggle);
        // Each transfer button gets an inner Progress image with a KeyProgressManager.
        Button Btn(string name) { var b = Add<Button>(name, canvas); Img("Progress", b.gameObject).gameObject.AddComponent<KeyProgressManager>(); return b; }
        chest.MoveOneToInventoryButton = Btn("OneToInventory"); chest.MoveAllToInventoryButton = Btn("AllToInventory");
        chest.MoveOneToTrunkButton = Btn("OneToTrunk"); chest.MoveAllToTrunkButton = Btn("AllToTrunk");
        chest.SpaceInTrunkImage = Img("TrunkSpace", canvas); chest.SPaceInInventoryImage = Img("InventorySpace", canvas);
        chest.SpaceInTrunkText = Txt("TrunkSpaceText", canvas); chest.SpaceInInventoryText = Txt("InventorySpaceText", canvas);
        foreach (var side in new[] { "Trunk", "Player" })
            foreach (var f in new[] { "NameText", "QuantityText", "StaminaText", "HealthText", "SpaceText" })
                typeof(TrunkItemsCanvasManager).GetField(side + "Item" + f).SetValue(chest, Txt(side + f, canvas));
        chest.TrunkItemImage = Img("TrunkItemImage", canvas); chest.PlayerItemImage = Img("PlayerItemImage", canvas);
    }

    // A workbench opening placement table 1 (of the city's four): one recipe, a 2x1 bench
    // (1 Stone, 2 Log), built on the 8x6 grid beside it (cells of 0.5 from x + 1); its middle cell is (4,3).
    public static void Workbench(float x)
    {
        // The tile prefab is shared by the bench cursor and the grid.
        var tile = Prefab("Tile");
        tile.AddComponent<SpriteRenderer>();
        tile.AddComponent<PlacementTileBehaviour>();
        var bench = Prefab("BenchCursor");
        bench.AddComponent<AudioSource>();
        var cursor = bench.AddComponent<PlacementObject>();
        cursor.PlacementObjectName = "Bench"; cursor.isNotGarden = true;
        // The bench covers 2 by 1 grid cells.
        cursor.PlacementObjectWidth = 2; cursor.PlacementObjectHeight = 1;
        cursor.PlacementObjectTilePrefab = tile;
        cursor.PlacementObjectPrefabs = new List<GameObject> { Prefab("Bench") };
        cursor.RotationIndicator = Prefab("Rotate"); cursor.PlacementIndicator = Prefab("Place"); cursor.MoveIndicator = Prefab("Move");
        cursor.AvailablePlacementAudioClip = new AudioClip(); cursor.UnAvailablePlacementAudioClip = new AudioClip();
        var grid = Grid = Add<Placement>("Grid");
        // The grid starts at (x + 1, 1), which is (51, 1) for the bench at 50; 8 by 6 cells of 0.5
        // make it 4 by 3 units.
        grid.transform.position = new Vector3(x + 1, 1, 0);
        grid.TotalX = 8; grid.TotalY = 6; grid.TilePrefab = tile;
        grid.PlacementObjects = new[] { bench };
        grid.builtGameObjects = new List<BuiltGameObject>();
        grid.DeleteIndicatorPrefab = Prefab("DeleteIndicator"); grid.PuffSmokePrefab = Prefab("Puff");

        var marker = Place("Workbench", x);
        // Picks the scene's placement table with id 1 through its save manager; First throws when
        // there is none.
        var table = Table = Object.FindObjectsOfType<PlacementTableSaveManager>().First(s => s.placementTable.PlacementTableId == 1).placementTable;
        // Reparented without keeping its world position, so the table sits at the marker's origin.
        table.transform.SetParent(marker.transform, false);
        marker.GameObjectToBeEnabled = table.gameObject;
        table.gameObject.AddComponent<AudioSource>();
        table.placement = grid.gameObject; table.OtherObjectName = "";
        table.UnsufficientSprite = new Sprite();
        table.placementTableRecepies = new List<PlacementTableRecepie> { new PlacementTableRecepie
        {
            RecepieName = "Bench", Description = "A bench.", isVisible = true,
            recepieItems = new List<RecepieItem> { new RecepieItem { ItemName = "Stone", ItemQuantity = 1 }, new RecepieItem { ItemName = "Log", ItemQuantity = 2 } },
        } };
        table.PlacementCanvas = Obj("PlacementCanvas", null, false);
        table.ContentContainer = Obj("Content", table.PlacementCanvas);
        table.ContentDescConstainer = Obj("Desc", table.PlacementCanvas);
        table.DescriptionText = Txt("Description", table.PlacementCanvas);
        table.ItemImage = Img("ItemImage", table.PlacementCanvas);
        var row = Prefab("PlacementRow");
        row.AddComponent<Image>();
        var panel = row.AddComponent<PlacementItemPanel>();
        panel.ItemText = Txt("Name", row); panel.ArrowImage = Obj("Arrow", row, false);
        panel.placementItemContainers = new List<PlacementItemContainer>();
        // Each row has three ingredient slots, each an Icon image and a Qty text.
        for (int i = 0; i < 3; i++) panel.placementItemContainers.Add(new PlacementItemContainer { itemImage = Img("Icon", row), QuantityText = Txt("Qty", row) });
        table.ItemPanelPrefab = row;
        var desc = Prefab("DescRow");
        desc.AddComponent<Image>();
        var d = desc.AddComponent<CraftingDescPanel>();
        d.ItemImage = Img("Icon", desc); d.ItemName = Txt("Name", desc); d.ItemQuantity = Txt("Qty", desc);
        table.ItemDescPrefab = desc;
    }

    // The unlock board opens the unlock screen; UnlockItem/Select changes the category.
    public static void UnlockBoard(float x)
    {
        // Uses the existing unlock canvas in Canvases and its UnlockSystemManager.
        var canvas = Canvases.UnlockSystemCanvas;
        var unlocks = Unlocks = canvas.GetComponent<UnlockSystemManager>();
        // Two categories: Tools, with Axe unlocked and Pickaxe locked, and Recipes, with Toast
        // unlocked.
        unlocks.unlockItemLists = new List<UnlockItemList>
        {
            new UnlockItemList { UnlockItemCollectionName = "Tools", unlockItems = new List<UnlockItem> { new UnlockItem { NameToShow = "Axe", isUnlocked = true }, new UnlockItem { NameToShow = "Pickaxe" } } },
            new UnlockItemList { UnlockItemCollectionName = "Recipes", unlockItems = new List<UnlockItem> { new UnlockItem { NameToShow = "Toast", isUnlocked = true } } },
        };
        unlocks.ContentContainer = Obj("Content", canvas);
        unlocks.CategoryNameText = Txt("Category", canvas);
        unlocks.LockedSprite = new Sprite();
        var row = Prefab("UnlockRow");
        row.AddComponent<Image>();
        Txt("Name", row);
        unlocks.UnlockItemPanelPrefab = row;
        var selector = Categories = Add<UnlockCategorySelector>("Categories", canvas);
        selector.CategoryImages = new List<Image> { Img("ToolsTab", selector.gameObject), Img("RecipesTab", selector.gameObject) };
        // Both category tabs start hidden.
        selector.CategoryImages.ForEach(i => i.gameObject.SetActive(false));
        selector.unlockSystemManager = unlocks;
        var board = Place("UnlockBoard", x);
        board.GameObjectToBeEnabled = canvas;
        canvas.transform.SetParent(board.transform, false); // the board holds its screen, as the workbench its table
    }

    /// <summary>
    /// Joins the non-empty texts under area with |, e.g. Bread | 10 | Log | 4.
    /// </summary>
    static string Texts(GameObject area) => string.Join(" | ", area.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != ""));

    // What the screen shows of this part, for `show`: its state, then the screen that is open.
    public static void Show()
    {
        // The mayor shows that this part was built; without him Show prints nothing.
        if (Mayor == null) return;
        // The stove's fuel is clamped so it never prints below 0, and toast is counted by its copy
        // name.
        System.Console.WriteLine($"  shops: mayor's quest arrow {(QuestArrow.enabled ? "on" : "off")}, logs quest {(Mayor.nPCQuestManagers[0].isDone ? "done" : "open")}; stove fuel {System.Math.Max(0f, Stove.fuelTime):0.#} s, {Object.FindObjectsOfType<PickableItem>().Count(p => p.name == "Toast(Clone)")} toast lying; benches built {Grid.builtGameObjects.Count}");
        // Lying pickables that are copies of the grocer's buy prefabs, e.g. LogDrop(Clone).
        var dropped = Object.FindObjectsOfType<PickableItem>().Where(p => Buy.buyItems.Any(b => p.name == b.ItemPrefab.name + "(Clone)"));
        if (dropped.Any()) System.Console.WriteLine("  lying by the store: " + string.Join(", ", dropped.Select(p => $"{p.item.name} at {p.transform.position.x:0.#}")));
        // The clinic line prints while the player object is inactive, or while the doctor's
        // indicator and prompt are both on.
        if (Opening != null && (!Opening.Player.activeSelf || Opening.DoctorTutorialIndicator.activeSelf && Opening.Doctor.GetComponent<MarkerHandler>().enabled))
            System.Console.WriteLine($"  clinic: player {(Opening.Player.activeSelf ? "up" : "asleep in the bed")}" + (Opening.FirstRunCanvas.activeSelf ? $", hold StoryRun/Interact {Opening.Fire1Button.fillAmount:0.##}" : "")
                + $"; prompts: doctor {(Opening.Doctor.activeSelf && Opening.Doctor.GetComponent<MarkerHandler>().enabled ? "on" : "off")}, clinic bed {(Opening.BedSpriteRenderer.GetComponent<MarkerHandler>().enabled ? "on" : "off")}");
        var open = new List<string>();
        if (DialogPanel.activeInHierarchy) open.Add($"dialog {DialogName.text}: {DialogPage.text}");
        // The smith's buy screen, for the tools entry below.
        var tools = HardwareMenu.buyManagerOpener.GetComponent<BuyCanvasManager>();
        var tutorial = HardwareMenu.transform.parent.GetComponentInChildren<HardwareShopTutorialManager>();
        if (tutorial.GetComponent<Target>().enabled) open.Add("hardware shop's quest arrow on" + (tutorial.HardwareShopTutorialIndicator.activeSelf ? ", its indicator on" : ""));
        foreach (var menu in new[] { ShopMenu, HardwareMenu })
            if (menu.BuySellTalkCanvas.activeSelf) open.Add($"{menu.PersonName}'s menu, " + (menu.BuyArrow.activeSelf ? "Buy" : menu.SellArrow.activeSelf ? "Sell" : "Talk") + " selected");
        // Each buy-like screen is listed with its header, rows and total while its canvas is
        // active.
        foreach (var (name, canvas, header, rows, total) in new[] { ("buy", Buy.BuyCanvas, Buy.StoreText, Buy.PanelParent, Buy.TotalPrice), ("sell", Sell.BuyCanvas, Sell.StoreText, Sell.PanelParent, Sell.TotalPrice), ("tools", tools.BuyCanvas, tools.StoreText, tools.PanelParent, tools.TotalPrice) })
            if (canvas.activeSelf) open.Add($"{header.text}, {name}: {Texts(rows)}; total {total.text}");
        if (Stove.CraftingCanvas.activeSelf) open.Add($"{Stove.CraftingCanvasName.text}: {Texts(Stove.contentArea)}");
        if (Chest.TrunkCanvas.activeSelf) open.Add($"chest: {Texts(Chest.TrunkContentArea)} ({Chest.SpaceInTrunkText.text}); you: {Texts(Chest.InventoryContentArea)} ({Chest.SpaceInInventoryText.text})");
        if (Table.PlacementCanvas.activeSelf) open.Add($"workbench: {Texts(Table.ContentContainer)}");
        if (Unlocks.gameObject.activeSelf) open.Add($"unlocks {Unlocks.CategoryNameText.text}: {Texts(Unlocks.ContentContainer)}");
        if (open.Count > 0) System.Console.WriteLine("  " + string.Join("; ", open));
    }
}
