// The scenes, built in code: for each build index the objects that scene holds, public fields set
// as the scene sets them, blank sprites and clips. Tests may call a builder inside EngineHost.Build.
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Scenes
{
    public const int SplashIndex = 0, EntryIndex = 1, CityIndex = 2, CinematicIndex = 5;
    // The demo build (the example's `demo` argument): the scenes set their isDemo flags.
    public static bool Demo;

    public static void RegisterAll()
    {
        EngineHost.RegisterScene(SplashIndex, "SplashScreen", Splash);
        EngineHost.RegisterScene(EntryIndex, "EntryScreen", EntryScreen);
        EngineHost.RegisterScene(CityIndex, "MainCity", () => { MainCity(); CityShops.Clinic(); }); // a new game opens in the clinic
        EngineHost.RegisterScene(CinematicIndex, "IntroCinematic", Cinematic);
        EngineHost.RegisterScene(CityPlatform.OutskirtsIndex, "CityOutskirts", CityPlatform.Outskirts);
        EngineHost.RegisterScene(CityPlatform.HarborIndex, "CityHarbor", CityPlatform.Harbor);
    }

    // ---- small builders ----
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }
    public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();
    public static Image Img(string name, GameObject parent) => Add<Image>(name, parent);
    public static Text Txt(string name, GameObject parent) => Add<Text>(name, parent);
    public static Sprite[] Sprites(int n) { var s = new Sprite[n]; for (int i = 0; i < n; i++) s[i] = new Sprite(); return s; }
    // A prefab: an object under an inactive root, so it is never live itself; Instantiate copies it live.
    static GameObject prefabRoot;
    public static GameObject Prefab(string name)
    {
        if (prefabRoot == null) prefabRoot = Obj("Prefabs", null, false);
        return Obj(name, prefabRoot);
    }
    // An animation clip that ends in an event: what the animator would send, after its length; with
    // a parameter, the clip of the state that the Animator's trigger (or bool) of that name enters.
    public static void ClipEvent(GameObject go, string method, float seconds, string parameter = null, bool isTrigger = true, Object arg = null)
    {
        var e = go.AddComponent<AnimationEventHost>();
        e.method = method; e.seconds = seconds; e.parameter = parameter; e.isTrigger = parameter != null && isTrigger; e.arg = arg;
    }

    // A key hint on the HUD: each platform's panel with its map and run keys, all hidden until the hint shows one.
    public static ControllerHelper KeyHints(string name)
    {
        var helper = Add<ControllerHelper>(name, Hud, false);
        GameObject Key(string name) => Obj(name, helper.gameObject, false);
        helper.KeyBoardPanel = Key("KeyboardPanel"); helper.XBoxPanel = Key("XboxPanel"); helper.PSPanel = Key("PSPanel"); helper.SwitchPanel = Key("SwitchPanel");
        helper.KeyBoardMapKey = Key("M key"); helper.XBoxMapKey = Key("Xbox View"); helper.PSMapKey = Key("PS touchpad"); helper.SwitchMapKey = Key("Switch minus");
        helper.KeyBoardRunKey = Key("Shift key"); helper.XBoxRunKey = Key("Xbox B"); helper.PSRunKey = Key("PS circle"); helper.SwitchRunKey = Key("Switch B");
        return helper;
    }

    // A dropped item: the player walks over it (or it flies to the player) and it goes into the inventory.
    // What lies on the street is a new game's: on Continue the save holds what lay there (LoadGame drops it again).
    public static GameObject Pickable(string item, int quantity, GameObject go)
    {
        Laid(go);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite();
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        var p = go.AddComponent<PickableItem>();
        p.item = new LightItem { name = item, quantity = quantity }; p.Speed = 5;
        return go;
    }

    // An item laid on the street (not a prefab) for a new game only: on Continue it stays off.
    public static void Laid(GameObject go) { if (go.activeInHierarchy && SystemPlayerDataForPrefs.current?.LoadFromSave == 0) go.SetActive(false); }

    /// <summary>What lives across scenes (DontDestroyOnLoad): Steam, prefs, achievements, analytics. Built once.</summary>
    public static void Persistent()
    {
        if (Object.FindObjectOfType<PlayerPrefStorageManager>() != null) return;
        var go = Obj("Managers");
        go.AddComponent<DontDestroyOnLoadObjectManager>();
        go.AddComponent<SteamManager>();
        go.AddComponent<PlayerPrefStorageManager>();
        var achievements = go.AddComponent<AchievementTracker>();
        achievements.achievementSystem = AchievementSystem.Steam; achievements.isDemo = Demo;
        go.AddComponent<UnityAnalyticsManager>();
    }

    // ---- 0: splash video, logos, story pages ----
    public static void Splash()
    {
        prefabRoot = null;
        Persistent();
        var video = Obj("SplashVideo");
        video.AddComponent<VideoPlayer>().clip = new VideoClip { length = 6 };
        video.AddComponent<AudioSource>().clip = new AudioClip();
        var splash = video.AddComponent<SpashScreenManager>();
        splash.ToDoOp = 1;

        var intro = Obj("Intro", null, false);
        splash.NextImage = intro;
        var story = intro.AddComponent<StoryManager>();
        story.DialogTimeout = 1f;
        story.SkipButton = Img("SkipButton", intro);
        story.Logo1 = Obj("Logo1", intro, false);
        story.Logo2 = Obj("Logo2", intro, false);
        story.Logo1.AddComponent<LogoManager>().storyManager = story;
        story.Logo2.AddComponent<LogoManager>().storyManager = story;
        ClipEvent(story.Logo1, "EndLogo1Animation", 2f);
        ClipEvent(story.Logo2, "EndLogo2Animation", 2f);
        story.DialogObjects = new List<GameObject>();
        for (int i = 1; i <= 3; i++)
        {
            var page = Obj("StoryPage" + i, intro, false);
            page.AddComponent<Text>();
            story.DialogObjects.Add(page);
        }
        // The last object: the fade out to the entry screen, on any key or at the end of its clip.
        var fade = Obj("FadeToEntryScreen", intro, false);
        fade.AddComponent<SpashScreenManager>().ToDoOp = 2;
        ClipEvent(fade, "GotoEntryScene", 3f);
        story.DialogObjects.Add(fade);
    }

    // ---- 1: entry screen (menu, new-game confirmation, settings, credits) ----
    public static void EntryScreen()
    {
        prefabRoot = null;
        Persistent();
        var music = Obj("Music");
        var musicSource = music.AddComponent<AudioSource>();
        musicSource.clip = new AudioClip(); musicSource.loop = true;
        music.AddComponent<VolumeUpdater>().audioType = AudioType.MUSIC;

        var canvas = Obj("Canvas");
        var menu = Obj("MainMenu", canvas);
        menu.AddComponent<AudioSource>().clip = new AudioClip();
        var selector = menu.AddComponent<EntryScreenOptionsSelector>();
        selector.TimeDelay = 0.25f; selector.isDemo = Demo;
        selector.optionsGameObject = new List<GameObject>();
        foreach (string option in new[] { "Continue", "NewGame", "Settings", "Credits", "Quit" })
        {
            var item = Obj(option, menu);
            item.AddComponent<Text>().fontSize = 25;
            item.AddComponent<EntryScreenMenuSelected>().images = new List<GameObject> { Obj("ArrowLeft", item, false), Obj("ArrowRight", item, false) };
            selector.optionsGameObject.Add(item);
        }
        selector.NewGameConfirmPanel = Obj("NewGameConfirmPanel", canvas, false);

        var credits = Obj("Credits", canvas, false);
        credits.AddComponent<EntryScreenCreditsMenu>().SelectionPanel = menu;
        selector.CreditsScreen = credits;

        var settings = Obj("Settings", canvas, false);
        settings.AddComponent<AudioSource>().clip = new AudioClip();
        var settingsMenu = settings.AddComponent<EntryScreenSettingsMenu>();
        settingsMenu.SelectionPanel = menu;
        settingsMenu.TimeDelay = 0.25f;
        settingsMenu.Music = musicSource;
        settingsMenu.Scrollbars = new List<Scrollbar> { Add<Scrollbar>("MusicScrollbar", settings), Add<Scrollbar>("SFXScrollbar", settings) };
        settingsMenu.InstructionPanels = new List<GameObject> { Obj("MusicInstructions", settings, false), Obj("SFXInstructions", settings, false), Obj("LanguageInstructions", settings, false) };
        var dropdown = Add<Dropdown>("LanguageDropdown", settings);
        settingsMenu.languageDropdown = dropdown;
        var language = dropdown.gameObject.AddComponent<LanguageManager>();
        language.dropdown = dropdown;
        dropdown.onValueChanged.AddListener(i => language.GetDropDownValue());
        selector.SettingsScreen = settings;
    }

    // ---- 5: intro cinematic, then the main city ----
    public static void Cinematic()
    {
        prefabRoot = null;
        Persistent();
        // The city loader the cinematic shows: a loading screen with its bar and percentage.
        var load = Obj("LoadingScreen", null, false);
        var bar = load.AddComponent<LoadingScreenManager>();
        bar.SceneNumberToLoad = CityIndex;
        bar.ProgressBarImage = Img("ProgressBar", load);
        bar.loadingNumber = Txt("LoadingNumber", load);

        var video = Obj("Cinematic");
        var player = video.AddComponent<VideoPlayer>();
        player.clip = new VideoClip { length = 20 };
        video.AddComponent<AudioSource>();
        var handler = video.AddComponent<CinematicHandler>();
        handler.videoPlayer = player;
        handler.LoadMainCityObject = load;
        handler.SkipButton = Img("SkipButton", video);
        handler.PlayPauseButton = Img("PlayPauseButton", video);
    }

    // ---- 2: the main city: what every part finds, then the parts along the street (x positions in README) ----
    public static void MainCity()
    {
        CityCore();
        CityShops.Build();
        CityWork.Build();
        CityPlayer.Build();
        CityGather.Build();
        CityGuide.Build(); // after the timber pile is in its place: the guide's tree stands in the pile's tutorial
        CityFarm.Build();
        CityLife.Build();
        CityPlatform.Build();
    }

    // What the city's parts find and add to: the player, the HUD, the item definitions and the screens.
    public static PlayerController Player;
    public static GameObject Hud;
    public static List<Item> Items;
    public static AllCanvasManager Canvases;
    public static ScreenTransitionEffect Transition;
    // An item definition a part uses: one entry a name, the first kept; researched at the study table it
    // gives its SkillPointNum gems (one unless set).
    public static void AddItem(Item item) { if (item.SkillPointNum == 0) item.SkillPointNum = 1; if (!Items.Exists(i => i.name == item.name)) Items.Add(item); }

    // The player, HUD, clock, bed and what the save holds. A part's test builds this, then its part.
    public static void CityCore()
    {
        prefabRoot = null;
        Persistent();
        Obj("Physics2D").AddComponent<Physics2DHost>();
        var camera = Add<Camera>("Main Camera");
        camera.tag = "MainCamera"; camera.transform.position = new Vector3(0, 0, -10);
        // The virtual camera that frames lower while farming or building.
        var vcam = Add<CinemachineVirtualCamera>("CM vcam");
        vcam.gameObject.AddComponent<CinemachineFramingTransposer>();
        vcam.gameObject.AddComponent<FarmingCameraManager>();

        var items = Obj("ItemsCollection").AddComponent<ItemsCollection>();
        items.items = Items = new List<Item>
        {
            new Item { name = "Apple", sprite = new Sprite(), SkillPointNum = 1, SpaceRequired = 1, isEdible = true, HealthGainedAfterEating = 5, StaminaGainedAfterEating = 20 },
            new Item { name = "Log", sprite = new Sprite(), SkillPointNum = 1, SpaceRequired = 2 },
            new Item { name = "Stone", sprite = new Sprite(), SkillPointNum = 1, SpaceRequired = 2 },
            new Item { name = "Axe", sprite = new Sprite(), SkillPointNum = 1, SpaceRequired = 1, totalHealth = 20, healthPerUse = 1 },
        };

        // The player
        var playerGo = Obj("Player");
        playerGo.tag = "Player";
        playerGo.AddComponent<Rigidbody2D>();
        var capsule = playerGo.AddComponent<CapsuleCollider2D>();
        var animator = playerGo.AddComponent<Animator>();
        playerGo.AddComponent<AudioSource>();
        playerGo.AddComponent<ImpactSoundManager>();
        var player = Player = playerGo.AddComponent<PlayerController>();
        player.moveSpeed = 5; player.RunSpeed = 8; player.Health = 100; player.Stamina = 200; player.MaxStamina = 300;
        player.Money = 50; player.AttackTimeOut = 0.5f; player.StaminaTimeout = 0.5f; player.LowStaminaTimeOut = 5;
        player.rb = playerGo.GetComponent<Rigidbody2D>();
        player.animator = animator;
        player.capsuleCollider2Ds = new[] { capsule };
        player.attackObj = Obj("Attack", playerGo, false);
        player.attackAnimator = player.attackObj.AddComponent<Animator>();
        var inventory = playerGo.AddComponent<ItemManager>();
        inventory.isInPlayer = true; inventory.TotalSpace = 30;
        inventory.items = new List<LightItem> { new LightItem { name = "Apple", quantity = 3 }, new LightItem { name = "Axe", quantity = 1, currentHealth = 20 } };
        playerGo.AddComponent<PlayerTutorialHelper>().enabled = false; // idle tutorial helpers, which ItemManager reads
        playerGo.AddComponent<PlayerItemChecker>().enabled = false;
        var sleepTracker = playerGo.AddComponent<PlayerSleepTracker>();
        sleepTracker.MaxDays = 2;
        sleepTracker.SleepIndicator = Obj("SleepIndicator", playerGo, false);
        Obj("PlayerControllerManager").AddComponent<PlayerControllerManager>().playerController = player;

        // HUD: stats, clock, tasks, notifications, skill points
        var hud = Hud = Obj("HUD");
        var stats = hud.AddComponent<StatsManager>();
        stats.HealthSlider = Add<Slider>("HealthSlider", hud);
        stats.StaminaSlider = Add<Slider>("StaminaSlider", hud);
        stats.HealthSlider.maxValue = 100; stats.StaminaSlider.maxValue = 300;
        stats.MoneyText = Txt("MoneyText", hud);
        stats.clockManager = Add<ClockManager>("Clock", hud);
        stats.HealthConsumptionPrefab = Prefab("HealthConsumption");
        stats.HealthConsumptionPrefab.AddComponent<HealthConsumption>();
        var staminaLoss = Prefab("StaminaLoss");
        staminaLoss.AddComponent<StaminaLossManager>().text = staminaLoss.AddComponent<Text>();
        ClipEvent(staminaLoss, "DoneWithAnimation", 1f);
        stats.StaminaLossPrefab = staminaLoss;
        var taskPanel = Add<TaskPanelManager>("TaskPanel", hud);
        taskPanel.TextPrefab = Prefab("TaskText");
        Txt("Text", taskPanel.TextPrefab);
        Obj("TaskManager").AddComponent<TaskManager>();
        var consumption = Add<ConsumtionNotificationManager>("ConsumptionNotifications", hud);
        var panel = Prefab("ConsumptionPanel");
        panel.AddComponent<ConsumptionPanel>().text = panel.AddComponent<Text>();
        ClipEvent(panel, "ShowNextNotificationFromParent", 2f);
        ClipEvent(panel, "HandleAnimationEnd", 2f);
        consumption.ConsumptionNotificationPanelPrefab = panel;
        var bat = Add<BatNotificationManager>("BatNotification", hud);
        bat.BatNotficationPanel = Obj("BatPanel", bat.gameObject, false);
        bat.NotificationText = Txt("BatText", bat.BatNotficationPanel);
        bat.BatNotficationPanel.AddComponent<BatNotificationPanelManager>();
        ClipEvent(bat.BatNotficationPanel, "HandleClose", 3f);
        var points = Add<PointsPanelManager>("PointsPanel", hud);
        points.gameObject.AddComponent<AudioSource>();
        points.GreenText = Txt("Green", points.gameObject); points.RedText = Txt("Red", points.gameObject); points.BlueText = Txt("Blue", points.gameObject);

        // The fade between places, with the door prompt (its text and hold ring): fading in (0.5 s) ends
        // in HandleCompleteStartEffect, fading out (0.5 s) in HandleCompleteEndEffect.
        var fade = Transition = Add<ScreenTransitionEffect>("ScreenTransition", hud);
        fade.gameObject.AddComponent<Animator>();
        fade.gameObject.AddComponent<AudioSource>();
        fade.Player = player;
        fade.Image = Obj("FadeImage", fade.gameObject, false);
        fade.Panel = Obj("MessagePanel", fade.gameObject, false);
        fade.Text = Txt("MessageText", fade.Panel);
        fade.ButtonFillImage = Img("ButtonFill", fade.Panel);
        ClipEvent(fade.gameObject, "HandleCompleteStartEffect", 0.5f, "ShowScreenTransition");
        ClipEvent(fade.gameObject, "HandleCompleteEndEffect", 0.5f, "EndScreenTransition");

        // Screens opened from the player's buttons
        var canvases = Canvases = Obj("AllCanvas").AddComponent<AllCanvasManager>();
        canvases.UnlockSystemCanvas = Obj("UnlockSystemCanvas", null, false);
        canvases.UnlockSystemCanvas.AddComponent<UnlockSystemManager>();
        canvases.InventoryCanvas = Inventory(inventory);

        var music = Obj("BackgroundMusic");
        var musicSource = music.AddComponent<AudioSource>();
        musicSource.clip = new AudioClip { name = "city theme" }; musicSource.loop = true;
        var background = music.AddComponent<BackgroundMusic>();
        background.backgroundAudioClip = musicSource.clip;
        background.workAudioClip = new AudioClip { name = "work theme" };
        background.dungeonAudioClip = new AudioClip { name = "forest theme" };
        music.AddComponent<VolumeUpdater>().audioType = AudioType.MUSIC;

        // Day and night
        var week = Obj("WeekManager").AddComponent<WeekManager>();
        week.SelectedSprite = new Sprite(); week.DefaultSprite = new Sprite();
        week.Days = new Image[7];
        for (int i = 0; i < 7; i++) week.Days[i] = Img("Day" + i, week.gameObject);
        var weekPanel = Add<WeekDayPanelManager>("WeekDayPanel", hud);
        weekPanel.gameObject.AddComponent<Animator>();
        weekPanel.DayText = Txt("DayText", weekPanel.gameObject);
        weekPanel.WeekText = Txt("WeekText", weekPanel.gameObject);
        weekPanel.WeekDays = new List<string> { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };
        var foodStall = Obj("FoodStall", null, false).AddComponent<FoodStallManager>();
        Obj("FoodStallTracker").AddComponent<FoodStallTracker>().foodStallManager = foodStall;
        var cycle = Obj("DayAndNightCycle").AddComponent<DayAndNightCycle>();
        cycle.secondsToDayEnd = 120; cycle.SleepMultiplier = 50;
        cycle.light2D = Add<Light2D>("GlobalLight");
        cycle.SleepPanel = Obj("SleepPanel", hud, false);
        cycle.weekDayPanelManager = weekPanel;
        cycle.foodStallManager = foodStall;
        Obj("CharacterList").AddComponent<CharacterListManager>();
        var notifier = Add<NPCNotifier>("NPCNotifier", hud);
        notifier.gameObject.AddComponent<AudioSource>();
        notifier.image = Img("NPCImage", notifier.gameObject);
        notifier.NotificationBackground = Obj("NotificationBackground", notifier.gameObject, false);
        Obj("SermonStarter").AddComponent<SermonStarter>();

        // What the save holds (SaveHandler and LoadGame find each of these)
        var workResult = Obj("WorkResult").AddComponent<WorkResultManager>();
        Obj("WorkManager").AddComponent<WorkManager>();
        Obj("QuestTracker").AddComponent<QuestTracker>();
        Obj("DialogManagerCollection").AddComponent<DialogManagerCollection>();
        Obj("BoxStockPileCollection").AddComponent<BoxStockPileCollection>();
        var timber = Obj("TimberStockPile");
        timber.AddComponent<SpriteRenderer>(); timber.AddComponent<ItemManager>();
        timber.AddComponent<TimberStockPileManager>().LogSprites = Sprites(31);
        var stone = Obj("StoneStockPile");
        stone.AddComponent<SpriteRenderer>(); stone.AddComponent<ItemManager>();
        stone.AddComponent<StoneStockPileManager>().StoneSprites = Sprites(31);
        var eggs = Obj("EggCartonStockPile");
        eggs.AddComponent<SpriteRenderer>(); eggs.AddComponent<ItemManager>();
        eggs.AddComponent<EggCartonStockPileCollection>().EggCartonSprites = Sprites(5);
        var door = Obj("BasementDoor");
        door.AddComponent<SpriteRenderer>(); door.AddComponent<BoxCollider2D>();
        door.AddComponent<BasementDoorManager>().BasementDoorOpenSprite = new Sprite();
        Obj("BookDepositTracker").AddComponent<BookDepositTracker>().booksDepositHandler = Obj("BookDeposit", null, false).AddComponent<BooksDepositHandler>();
        var glassCase = Obj("SecretGlassCase");
        glassCase.AddComponent<SpriteRenderer>(); glassCase.AddComponent<BoxCollider2D>();
        var book = glassCase.AddComponent<BookPickUpManager>();
        book.hasBook = true; book.SecretGlassCaseWithoutBookSprite = new Sprite();
        Obj("GiftTable").AddComponent<GiftTableManager>();
        // The cat (on the street at x 370): meows when hungry; its marker then feeds it a Fish Fillet.
        var cat = Obj("Cat");
        cat.transform.position = new Vector3(370, 0, 0);
        cat.AddComponent<AudioSource>(); cat.AddComponent<Animator>();
        cat.AddComponent<BoxCollider2D>().isTrigger = true;
        var catMarker = cat.AddComponent<MarkerHandler>();
        catMarker.enabled = false;
        var petting = cat.AddComponent<CatPetting>();
        petting.TimeToFeed = 90; petting.InfoObject = Obj("CatInfo", cat, false); petting.HeartObject = Obj("CatHeart", cat, false);
        petting.tutorialIndicator = Obj("CatTutorialIndicator", cat);
        catMarker.GameObjectToBeEnabled = Obj("CatDeposit", cat, false);
        catMarker.GameObjectToBeEnabled.AddComponent<CatDepositManager>().catPetting = petting;
        var hardware = Obj("HardwareShopTutorial");
        hardware.AddComponent<Target>().enabled = false; // the quest arrow to the hardware shop
        hardware.AddComponent<HardwareShopTutorialManager>().HardwareShopTutorialIndicator = Obj("HardwareShopIndicator", hardware, false); // the hardware shop holds them (CityShops)
        var tableSaves = new PlacementTableSaveManager[4];
        for (int i = 0; i < 4; i++)
        {
            var table = Obj("PlacementTable" + (i + 1), null, false).AddComponent<PlacementTable>();
            table.PlacementTableId = i + 1;
            tableSaves[i] = Add<PlacementTableSaveManager>("PlacementTableSaveManager" + (i + 1));
            tableSaves[i].placementTable = table;
        }
        var load = Obj("LoadGame").AddComponent<LoadGame>();
        load.workResultManager = workResult;
        load.placementTableSaveManagers = tableSaves;
        load.PickableItemPrefab = Pickable("", 1, Prefab("PickableItem")); // LoadGame names it and sets its sprite

        // The bed: walk onto it, tap Marker/Interact; sleeping restores the player and saves.
        var bed = Obj("Bed");
        bed.transform.position = new Vector3(3, 0, 0);
        bed.AddComponent<SpriteRenderer>().sprite = new Sprite();
        bed.AddComponent<BoxCollider2D>().isTrigger = true;
        var marker = bed.AddComponent<MarkerHandler>();
        var sleep = Obj("Sleep", bed, false);
        marker.GameObjectToBeEnabled = sleep;
        var sleeper = sleep.AddComponent<SleepInitiator>();
        sleeper.SleepingSprite = new Sprite();
        sleeper.ParentSpriteRenderer = bed.GetComponent<SpriteRenderer>();
        sleeper.WakeUpButton = Obj("WakeUpButton", hud, false);
        var saver = sleep.AddComponent<SaveHandler>();
        saver.SavePanel = Obj("SavePanel", hud, false);
        saver.Player = player;
        saver.workResultManager = workResult;
    }

    // The phone's inventory screen (inactive until Player/Inventory): tiles of items, hold to eat or drop.
    public static GameObject Inventory(ItemManager items)
    {
        var canvas = Obj("InventoryCanvas", null, false);
        canvas.AddComponent<AudioSource>();
        canvas.AddComponent<PhoneAudioManager>().CrunchClip = new AudioClip();
        var phone = canvas.AddComponent<InventoryCanvasManager>();
        phone.itemManager = items;
        phone.PhoneObject = Obj("Phone", canvas);
        phone.itemTileButtonPrefab = Prefab("ItemTile");
        phone.itemTileButtonPrefab.AddComponent<Image>(); phone.itemTileButtonPrefab.AddComponent<Button>();
        phone.itemImagePrefab = Prefab("ItemImage");
        phone.itemImagePrefab.AddComponent<Image>();
        phone.notificationPrefab = Prefab("QuantityBadge");
        phone.quantityPrefab = Prefab("Quantity");
        phone.quantityPrefab.AddComponent<Text>();
        phone.UnselectedBG = new Sprite(); phone.SelectedBG = new Sprite();
        phone.ItemStatsPanel = Obj("ItemStats", canvas);
        foreach (var f in new[] { "DaysAwakeText", "ItemNameText", "ItemQuantityText", "ItemStaminaText", "ItemHealthText", "ItemSpaceText", "SpaceText" })
            typeof(InventoryCanvasManager).GetField(f).SetValue(phone, Txt(f, phone.ItemStatsPanel));
        phone.ItemImage = Img("ItemImage", phone.ItemStatsPanel);
        phone.SpaceImage = Img("SpaceImage", canvas);
        GameObject Key(string name) { var key = Obj(name, canvas); Img("Progress", key).gameObject.AddComponent<KeyProgressManager>(); return key; }
        phone.Fire1Key = Key("EatKey"); phone.Fire2Key = Key("DropKey"); phone.Fire3Key = Key("SendKey");
        phone.Fire1KeyText = Obj("EatKeyText", canvas); phone.Fire2KeyText = Obj("DropKeyText", canvas); phone.Fire3KeyText = Obj("SendKeyText", canvas);
        return canvas;
    }
}
