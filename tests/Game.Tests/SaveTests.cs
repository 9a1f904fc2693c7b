using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Steamworks;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

// J12 sleep and autosave, J13 continue, and the settings file.
public class SaveTests : EngineTest
{
    string SaveFile => DataPath + "/saves/" + SteamUser.GetSteamID() + "-Save.save";

    static void Sleep(City c)
    {
        c.BedMarker.SendMessage("OnTriggerEnter2D", c.Player.GetComponent<Collider2D>());
        InputSystemDriver.Tap("Marker/Interact");
    }

    [Fact]
    public void SleepSavesTheCityAndContinueBringsItBack()
    {
        SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs { LoadFromSave = 1 };
        City c = City.Build();
        EngineHost.Step(2);
        // What a day's play left behind.
        c.Player.transform.position = new Vector3(3, -2, 0);
        c.Player.Money = 123.5f; c.Player.Stamina = 100;
        c.Player.GetComponent<ItemManager>().items.Add(new LightItem { name = "Log", quantity = 1 });
        c.Items.items[0].hasBeenResearched = true;
        c.Mayor.CurrentQuestDialogNumber = 3;
        c.Work.workingPlace[0].isUnlocked = true; c.Work.workingPlace[0].TimesWorked = 2;
        c.Eggs.SpawnChicken(3, true); c.Eggs.EggCount = 4;
        c.Timber.TotalLogs = 3; c.Timber.GetComponent<ItemManager>().items.Add(new LightItem { name = "Log", quantity = 3 });
        c.Points.BluePoints = 4;
        c.Gifts.TotalCakes = 2;
        c.Stall.NumTimesWorked = 2;
        c.Quest.SetActive(false);
        c.Tree.child.SetActive(false); c.Tree.PropDied(c.Tree.child.GetComponent<CraftingItem>()); // chopped down

        Sleep(c);
        EngineHost.Run(6);                                 // ~28 sleep ticks of +2 stamina, the clock 5 times as fast
        InputSystemDriver.Tap("WakeUp/Cancel");
        int stamina = c.Player.Stamina;
        Assert.InRange(stamina, 150, 170);
        EngineHost.Run(3);
        Assert.True(File.Exists(SaveFile));
        Assert.Equal("Days awake: 2", c.WeekPanel.DayText.text);
        Assert.Equal("Tuesday", c.WeekPanel.WeekText.text);
        Assert.True(c.Player.gameObject.activeSelf);       // save panel closed, player back
        Assert.False(c.Sleeper.activeSelf);

        Restart();
        SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs { LoadFromSave = 0 };
        c = City.Build();
        EngineHost.Run(2.5f);

        Assert.Equal(new Vector3(3, -2, 0), c.Player.transform.position);
        Assert.Equal("$123.5", c.Stats.MoneyText.text);
        Assert.Equal(stamina, c.Stats.StaminaSlider.value);
        ItemManager bag = c.Player.GetComponent<ItemManager>();
        Assert.Equal(new[] { "Apple:2", "Log:1" }, bag.items.Select(i => i.name + ":" + i.quantity));
        Assert.True(c.Items.items[0].hasBeenResearched);
        Assert.Equal(1, c.Clock.NumberOfDays);
        Assert.Same(c.Week.SelectedSprite, c.Week.Days[1].sprite);
        Assert.Equal(3, c.Mayor.CurrentQuestDialogNumber);
        Assert.True(c.Work.workingPlace[0].isUnlocked);
        Assert.Equal(2, c.Work.workingPlace[0].TimesWorked);
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<ChickenManager>().Length);
        Assert.Equal(4, c.Eggs.EggCount);
        Assert.Same(c.Timber.LogSprites[3], c.Timber.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal("0004", c.Points.BlueText.text);
        Assert.Equal("2", c.Gifts.CakeText.text);
        Assert.Equal(2, c.Stall.NumTimesWorked);
        Assert.False(c.Quest.activeSelf);
        Assert.False(c.Tree.child.activeSelf);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void NewGameOrDemoIgnoresTheSave(int loadFromSave)
    {
        SerializationManager.Save("Save", new SaveData { isNewBuild = true, Money = 500, posX = 9, posY = 9 });
        SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs { LoadFromSave = loadFromSave };
        City c = City.Build();
        EngineHost.Run(1.5f);
        Assert.Equal(0, c.Player.Money);
        Assert.Equal(Vector3.zero, c.Player.transform.position);
        Assert.Equal(loadFromSave, SystemPlayerDataForPrefs.current.LoadFromSave);
    }

    [Fact]
    public void TirednessComesBackAfterSleeping()
    {
        SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs { LoadFromSave = 1 };
        City c = City.Build();
        GameObject tired = c.Player.GetComponent<PlayerSleepTracker>().SleepIndicator;
        EngineHost.Run(119);
        Assert.False(tired.activeSelf);
        EngineHost.Run(6);
        Assert.True(tired.activeSelf);                    // a full day and night awake
        Sleep(c);
        EngineHost.Run(3);
        Assert.True(c.Player.gameObject.activeSelf);
        Assert.False(tired.activeSelf);
        EngineHost.Run(126);
        Assert.True(tired.activeSelf);
    }

    static AudioSource MusicSource()
    {
        VolumeUpdater music = City.Add<VolumeUpdater>("Music", typeof(AudioSource));
        music.audioType = AudioType.MUSIC;
        return music.GetComponent<AudioSource>();
    }

    [Fact]
    public void SettingsSurviveARestart()
    {
        SystemPlayerDataForPrefs.current = null;
        AudioSource music = MusicSource();
        EngineHost.Build(() => City.Add<PlayerPrefStorageManager>("Prefs"));
        EngineHost.Step();
        Assert.Equal(0.5f, music.volume);
        Assert.Equal(1, SystemPlayerDataForPrefs.current.LoadFromSave);

        EntryScreenSettingsMenu menu = null;
        EngineHost.Build(() =>
        {
            menu = City.Add<EntryScreenSettingsMenu>("Settings", typeof(AudioSource));
            menu.Music = music;
            menu.Scrollbars = new List<Scrollbar> { City.Add<Scrollbar>("MusicBar"), City.Add<Scrollbar>("SfxBar") };
        });
        EngineHost.Step();
        menu.Scrollbars[0].value = 0.8f;                   // the player drags the music bar

        Restart();
        EngineHost.Build(() => music = MusicSource());
        Assert.Equal(0.5f, music.volume);                  // enabled before the settings are read
        EngineHost.Build(() => City.Add<PlayerPrefStorageManager>("Prefs"));
        EngineHost.Step();
        Assert.Equal(0.8f, music.volume);                  // set again when the settings file is loaded
        Assert.Equal(0.8f, SystemPlayerDataForPrefs.current.MusicVolume);
    }
}

// The main city as far as saving and loading reach: every object SaveHandler and LoadGame find, fields set as the scene sets them.
class City
{
    public PlayerController Player; public ItemsCollection Items; public StatsManager Stats; public DayAndNightCycle Clock;
    public WeekManager Week; public WeekDayPanelManager WeekPanel; public GameObject BedMarker, Sleeper, Quest;
    public DialogManager Mayor; public WorkManager Work; public EggSpawner Eggs; public TimberStockPileManager Timber;
    public PointsPanelManager Points; public GiftTableManager Gifts; public FoodStallManager Stall; public PropManager Tree;

    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }
    public static T Add<T>(string name, params Type[] more) where T : Component
    {
        GameObject go = Obj(name);
        foreach (Type t in more) go.AddComponent(t);
        return go.AddComponent<T>();
    }
    static T Hidden<T>(string name) where T : Component => Obj(name, null, false).AddComponent<T>();
    static Text Txt() => Obj("Text").AddComponent<Text>();
    static Sprite[] Sprites(int n) => Enumerable.Range(0, n).Select(_ => new Sprite()).ToArray();
    static ItemManager Pile<T>(string name, out T pile) where T : Component
    {
        pile = Add<T>(name, typeof(SpriteRenderer));
        ItemManager items = pile.gameObject.AddComponent<ItemManager>();
        items.items = new List<LightItem>();
        return items;
    }

    public static City Build()
    {
        var c = new City();
        EngineHost.Build(() => c.Make());
        return c;
    }

    void Make()
    {
        GameObject prefabs = Obj("Prefabs", null, false);
        Items = Add<ItemsCollection>("ItemsCollection");
        Items.items = new[] { "Apple", "Log", "Stone" }.Select(n => new Item { name = n, SpaceRequired = 1 }).ToList();

        GameObject p = Obj("Player");
        p.tag = "Player";
        p.AddComponent<Rigidbody2D>(); p.AddComponent<BoxCollider2D>();
        ItemManager bag = p.AddComponent<ItemManager>();
        bag.isInPlayer = true; bag.TotalSpace = 50; bag.items = new List<LightItem> { new LightItem { name = "Apple", quantity = 2 } };
        PlayerSleepTracker tracker = p.AddComponent<PlayerSleepTracker>();
        tracker.MaxDays = 1; tracker.SleepIndicator = Obj("SleepIndicator", p, false);
        Player = p.AddComponent<PlayerController>();
        Player.animator = p.AddComponent<Animator>();
        Player.Health = 100; Player.Stamina = 300;
        Add<PlayerControllerManager>("PlayerControllerManager").playerController = Player;
        Add<BackgroundMusic>("Music", typeof(AudioSource));
        Add<TaskManager>("TaskManager").singleTasks = new List<SingleTask>();
        Add<TaskPanelManager>("TaskPanel");

        Stats = Add<StatsManager>("Stats");
        Stats.clockManager = Add<ClockManager>("Clock");
        Stats.HealthSlider = Add<Slider>("Health"); Stats.StaminaSlider = Add<Slider>("Stamina"); Stats.MoneyText = Txt();
        Stats.HealthSlider.maxValue = 100; Stats.StaminaSlider.maxValue = 300;
        Week = Add<WeekManager>("Week");
        Week.Days = Enumerable.Range(0, 7).Select(_ => Obj("Day").AddComponent<Image>()).ToArray();
        Week.SelectedSprite = new Sprite(); Week.DefaultSprite = new Sprite();
        WeekPanel = Add<WeekDayPanelManager>("WeekDayPanel", typeof(Animator));
        WeekPanel.DayText = Txt(); WeekPanel.WeekText = Txt();
        WeekPanel.WeekDays = new List<string> { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };
        Stall = Hidden<FoodStallManager>("FoodStall");
        Add<FoodStallTracker>("FoodStallTracker").foodStallManager = Stall;
        Clock = Add<DayAndNightCycle>("DayAndNight");
        Clock.secondsToDayEnd = 60; Clock.SleepMultiplier = 5;
        Clock.light2D = Add<Light2D>("GlobalLight"); Clock.SleepPanel = Obj("SleepPanel", null, false);
        Clock.weekDayPanelManager = WeekPanel; Clock.foodStallManager = Stall;
        NPCNotifier notifier = Add<NPCNotifier>("NPCNotifier", typeof(AudioSource));
        notifier.nPCPics = new List<NPCPic> { new NPCPic { saveId = 1 } };
        Add<AchievementTracker>("Achievements");
        Add<SermonStarter>("Sermon");
        Add<UnityAnalyticsManager>("Analytics");
        Add<CharacterListManager>("Characters").characterControllers = new List<CharacterController>();

        Work = Add<WorkManager>("Work");
        Work.workingPlace = new[] { "Garage", "Coffee Shop", "Restaurant" }.Select(n => new WorkingPlace { Name = n }).ToList();
        var dialogs = Add<DialogManagerCollection>("Dialogs");
        Mayor = Hidden<DialogManager>("MayorDialog"); Mayor.NPCName = "Mayor";
        dialogs.dialogManagers = new List<DialogManager> { Mayor };
        Pile("EggCartons", out EggCartonStockPileCollection cartons);
        cartons.EggCartonSprites = Sprites(5);
        Pile("Timber", out Timber); Timber.LogSprites = Sprites(6);
        Pile("Stones", out StoneStockPileManager stones); stones.StoneSprites = Sprites(6);
        Add<BoxStockPileCollection>("Boxes").boxStockPileManagers = new List<BoxStockPileManager>();
        Points = Add<PointsPanelManager>("Points", typeof(AudioSource));
        Points.BlueText = Txt(); Points.RedText = Txt(); Points.GreenText = Txt();
        Gifts = Add<GiftTableManager>("GiftTable"); Gifts.CakeText = Txt(); Gifts.JuiceText = Txt();
        Add<CatPetting>("Cat").TimeToFeed = 1000;
        Add<BookPickUpManager>("SecretGlassCase", typeof(SpriteRenderer), typeof(BoxCollider2D)).hasBook = true;
        Add<BasementDoorManager>("BasementDoor", typeof(SpriteRenderer), typeof(BoxCollider2D));
        Add<BookDepositTracker>("BookDeposit").booksDepositHandler = Hidden<BooksDepositHandler>("BooksDepositHandler");
        Add<HardwareShopTutorialManager>("HardwareShopTutorial").HardwareShopTutorialIndicator = Obj("Indicator", null, false);
        UnlockSystemManager unlocks = Hidden<UnlockSystemManager>("UnlockSystemCanvas");
        unlocks.unlockItemLists = new List<UnlockItemList> { new UnlockItemList { UnlockItemCollectionName = "Tools", unlockItems = new List<UnlockItem> { new UnlockItem { NameToShow = "Axe" } } } };
        Add<AllCanvasManager>("AllCanvas").UnlockSystemCanvas = unlocks.gameObject;
        Quest = Obj("QuestObject");
        Add<QuestTracker>("QuestTracker").GameObjects = new List<GameObject> { Quest };

        GameObject chicken = Obj("Chicken", prefabs);
        chicken.AddComponent<Animator>(); chicken.AddComponent<CarryableItem>();
        chicken.AddComponent<ChickenManager>().TimeToLayEggs = 1000;
        Eggs = Add<EggSpawner>("Coop");
        Eggs.ChickenPrefab = chicken;

        Tree = Add<PropManager>("Tree");
        Tree.SaveId = 7; Tree.respawnTime = 100;
        Tree.child = Obj("TreeTop", Tree.gameObject);
        Tree.child.AddComponent<CraftingItem>().Health = 5;
        Add<GameLoaderForTrees>("TreeLoader");

        var tables = Enumerable.Range(1, 4).Select(i =>
        {
            PlacementTableSaveManager m = Add<PlacementTableSaveManager>("PlacementTable" + i);
            m.placementTable = Obj("Table", m.gameObject, false).AddComponent<PlacementTable>();
            m.placementTable.PlacementTableId = i;
            m.placementTable.placementTableRecepies = new List<PlacementTableRecepie>();
            return m;
        }).ToArray();

        WorkResultManager results = Hidden<WorkResultManager>("WorkResult");
        GameObject bed = Obj("Bed");
        bed.AddComponent<BoxCollider2D>();
        SpriteRenderer bedSprite = bed.AddComponent<SpriteRenderer>();
        bedSprite.sprite = new Sprite();
        Sleeper = Obj("Sleep", bed, false);
        SleepInitiator sleep = Sleeper.AddComponent<SleepInitiator>();
        sleep.ParentSpriteRenderer = bedSprite; sleep.SleepingSprite = new Sprite();
        SaveHandler save = Sleeper.AddComponent<SaveHandler>();
        save.SavePanel = Obj("SavePanel", null, false); save.workResultManager = results;
        bed.AddComponent<MarkerHandler>().GameObjectToBeEnabled = Sleeper;
        BedMarker = bed;

        LoadGame load = Add<LoadGame>("LoadGame");
        load.workResultManager = results; load.placementTableSaveManagers = tables;
    }
}
