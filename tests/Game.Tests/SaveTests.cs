/*
 * Tests what survives a restart: sleeping and waking writes a save, Continue restores the city
 * from it, a new game or demo ignores it, a file that is not a save is rejected, and the settings
 * file keeps the volumes. SystemPlayerDataForPrefs.current.LoadFromSave chooses the mode before
 * each City.Build: 0 reads the save, while 1 and 2 start fresh. Restart() between two builds
 * stands for quitting and relaunching. The City helper builds Scenes.MainCity at a faster pace,
 * with one-day tiredness and a fixed starting purse and bag, and keeps references to the
 * components the assertions read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Steamworks;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

// Sleep and autosave, continue, and the settings file.
public class SaveTests : EngineTest
{
    /// <summary>
    /// Built by string concatenation, it names the same file PlayerTests finds with Path.Combine.
    /// </summary>
    string SaveFile => DataPath + "/saves/" + SteamUser.GetSteamID() + "-Save.save";

    /// <summary>
    /// Sending OnTriggerEnter2D with the player's collider stands for stepping onto the bed, so the
    /// following Interact reaches the bed marker without walking there.
    /// </summary>
    static void Sleep(City c)
    {
        c.BedMarker.SendMessage("OnTriggerEnter2D", c.Player.GetComponent<Collider2D>());
        InputSystemDriver.Tap("Marker/Interact");
    }

    [Fact]
    public void SleepSavesTheCityAndContinueBringsItBack()
    {
        // LoadFromSave 1 starts a fresh game, so the state set below is the only state there is.
        SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs { LoadFromSave = 1 };
        City c = City.Build();
        EngineHost.Step(2);
        // What a day's play left behind.
        c.Player.transform.position = new Vector3(3, -2, 0);
        c.Player.Money = 123.5f; c.Player.Stamina = 100;
        c.Player.GetComponent<ItemManager>().items.Add(new LightItem { name = "Log", quantity = 1 });
        c.Items.items[0].hasBeenResearched = true;
        c.Mayor.CurrentQuestDialogNumber = 2;
        c.Work.workingPlace[0].isUnlocked = true; c.Work.workingPlace[0].TimesWorked = 2;
        c.Eggs.SpawnChicken(1, true); c.Eggs.EggCount = 4; // with the coop's two
        c.Timber.TotalLogs = 3; c.Timber.GetComponent<ItemManager>().items.Add(new LightItem { name = "Log", quantity = 3 });
        c.Points.BluePoints = 4;
        c.Gifts.TotalCakes = 2;
        c.Stall.NumTimesWorked = 2;
        c.Quest.SetActive(false);
        c.Tree.child.SetActive(false); c.Tree.PropDied(c.Tree.child.GetComponent<CraftingItem>()); // chopped down

        // Sleeping with 100 stamina gives the worked number checked below: about 28 ticks of +2
        // from 100 lands near 156.
        Sleep(c);
        EngineHost.Run(6);                                 // ~28 sleep ticks of +2 stamina, the clock 5 times as fast
        InputSystemDriver.Tap("WakeUp/Cancel");
        int stamina = c.Player.Stamina;
        Assert.InRange(stamina, 150, 170);
        float money = c.Player.Money; // with the farmer's payouts at nightfall
        // Three more seconds let the save be written and the save panel close.
        EngineHost.Run(3);
        Assert.True(File.Exists(SaveFile));
        Assert.Equal("Days awake: 2", c.WeekPanel.DayText.text);
        Assert.Equal("Tuesday", c.WeekPanel.WeekText.text);
        Assert.True(c.Player.gameObject.activeSelf);       // save panel closed, player back
        Assert.False(c.Sleeper.activeSelf);

        // Mode 0 is Continue, so the rebuilt city must come from the file written above.
        Restart();
        SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs { LoadFromSave = 0 };
        c = City.Build();
        EngineHost.Run(2.5f);

        Assert.Equal(new Vector3(3, -2, 0), c.Player.transform.position);
        // The money is compared as text, so it must format the same as the float read back.
        Assert.Equal("$" + money, c.Stats.MoneyText.text);
        Assert.Equal(stamina, c.Stats.StaminaSlider.value);
        ItemManager bag = c.Player.GetComponent<ItemManager>();
        // The bag holds the two starting apples from City.Make plus the saved log.
        Assert.Equal(new[] { "Apple:2", "Log:1" }, bag.items.Select(i => i.name + ":" + i.quantity));
        Assert.True(c.Items.items[0].hasBeenResearched);
        Assert.Equal(1, c.Clock.NumberOfDays);
        // Day 1 restores Tuesday, shown by the weekday's sprite being the selected one.
        Assert.Same(c.Week.SelectedSprite, c.Week.Days[1].sprite);
        Assert.Equal(2, c.Mayor.CurrentQuestDialogNumber);
        Assert.True(c.Work.workingPlace[0].isUnlocked);
        Assert.Equal(2, c.Work.workingPlace[0].TimesWorked);
        // Three chickens: the coop's two plus the one spawned above.
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<ChickenManager>().Length);
        Assert.Equal(4, c.Eggs.EggCount);
        // The log sprite index follows the saved TotalLogs of 3.
        Assert.Same(c.Timber.LogSprites[3], c.Timber.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal("0004", c.Points.BlueText.text);
        Assert.Equal("2", c.Gifts.CakeText.text);
        Assert.Equal(2, c.Stall.NumTimesWorked);
        Assert.False(c.Quest.activeSelf);
        Assert.False(c.Tree.child.activeSelf);
    }

    /// <summary>
    /// The sorted names and positions make the comparison independent of the order Unity returns
    /// objects in.
    /// </summary>
    static string[] Lying() => UnityEngine.Object.FindObjectsOfType<PickableItem>().Select(p => p.item.name + " at " + p.transform.position.x).OrderBy(s => s).ToArray();

    [Fact]
    public void ContinueBringsBackTheStreetThePaidRequestAndTheTownsfolkAtWorkOnce()
    {
        SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs { LoadFromSave = 1 };
        City c = City.Build();
        EngineHost.Step(2);
        void Walk(float x, float y) { c.Player.transform.position = new Vector3(x, y, 0); EngineHost.Run(0.3f); }
        // The desk stop at y 100 places the player at the marker where Interact and BookDeposit
        // are used next.
        Walk(135, 0); Walk(412, 0); Walk(414, 0); Walk(422, 100); // the log, the permit, the books, the desk
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        InputSystemDriver.Tap("BookDeposit/Interact");
        EngineHost.Run(25);                                // the librarian comes to her desk and pays
        Walk(3, 0);
        EngineHost.Run(35);                                // night
        string[] lying = Lying();
        // The log at 135 was picked up, so the snapshot of lying items must no longer list it.
        Assert.DoesNotContain("Log at 135", lying);
        c.Player.Stamina = 100;                            // a long sleep, into the next day
        Sleep(c);
        while (!c.Clock.isDay) EngineHost.Step();
        InputSystemDriver.Tap("WakeUp/Cancel");            // woken at dawn: the game saves
        EngineHost.Run(3);
        // The librarian stays at her desk after being paid.
        Assert.Equal(new Vector3(422, 101, 0), CityLife.Librarian.transform.position);

        Restart();
        SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs { LoadFromSave = 0 };
        c = City.Build();
        EngineHost.Run(3);
        // The street's lying items must come back exactly as they were at night.
        Assert.Equal(lying, Lying());
        Assert.All(UnityEngine.Object.FindObjectsOfType<CarryableItem>(), i => Assert.Equal("Chicken(Clone)", i.name)); // the carton, boxes, gems: a new game's
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<PickableSkillPoint>());
        // A disabled desk shows that the paid request is not offered again after loading.
        Assert.False(CityLife.Desk.enabled);
        Assert.Equal(new Vector3(422, 101, 0), CityLife.Librarian.transform.position);
        Assert.Equal(new Vector3(445, 0, 0), CityLife.Farmer.transform.position);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void NewGameOrDemoIgnoresTheSave(int loadFromSave)
    {
        // A save with money 500 at (9, 9) exists, yet modes 1 and 2 must start with no money at
        // the origin and keep their mode.
        SerializationManager.Save("Save", new SaveData { isNewBuild = true, Money = 500, posX = 9, posY = 9 });
        SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs { LoadFromSave = loadFromSave };
        City c = City.Build();
        EngineHost.Run(1.5f);
        Assert.Equal(0, c.Player.Money);
        Assert.Equal(Vector3.zero, c.Player.transform.position);
        Assert.Equal(loadFromSave, SystemPlayerDataForPrefs.current.LoadFromSave);
    }

    // A file in the save's place that holds anything but a save is not read back: Continue starts a new game.
    [Fact]
    public void ContinueReadsNothingButASave()
    {
        Directory.CreateDirectory(DataPath + "/saves");
        // The file holds a BinaryFormatter-serialized Version, which is not a SaveData, in the
        // save's place.
        using (FileStream file = File.Create(SaveFile))
            new BinaryFormatter().Serialize(file, new Version(1, 2));
        SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs { LoadFromSave = 0 };
        City.Build();
        EngineHost.Run(1.5f);
        Assert.Null(SerializationManager.Load(SaveFile));
        // After the failed read, Load returns null and the mode falls back to 1, a new game.
        Assert.Equal(1, SystemPlayerDataForPrefs.current.LoadFromSave);
    }

    // The day restored before the clock's own Start (the order of Starts is not fixed) ticks once a second.
    [Fact]
    public void DayRestoredBeforeTheClocksStartTicksOnceASecond()
    {
        SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs { LoadFromSave = 1 };
        City c = City.Build();
        // Called right after the build, before any frame runs, so the restore reaches the clock
        // before its own Start.
        c.Clock.HandleLoadFromSave(true, 1, 1, 50, 100, 1, true);
        EngineHost.Run(10);
        // After ten seconds the reset timer must read 38 to 41, the range one tick a second allows
        // with slack for frame timing.
        Assert.InRange(c.Clock.GetResetTimer(), 38, 41);
    }

    [Fact]
    public void TirednessComesBackAfterSleeping()
    {
        SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs { LoadFromSave = 1 };
        City c = City.Build();
        GameObject tired = c.Player.GetComponent<PlayerSleepTracker>().SleepIndicator;
        // With a 60 s day and MaxDays 1, 119 s awake is not yet tired but 125 s is.
        EngineHost.Run(119);
        Assert.False(tired.activeSelf);
        EngineHost.Run(6);
        Assert.True(tired.activeSelf);                    // a full day and night awake
        Sleep(c);
        EngineHost.Run(3);
        Assert.True(c.Player.gameObject.activeSelf);
        Assert.False(tired.activeSelf);
        // After sleeping, tiredness is cleared and takes another full 126 s to come back.
        EngineHost.Run(126);
        Assert.True(tired.activeSelf);
    }

    /// <summary>
    /// Adds the AudioSource before the VolumeUpdater, so the updater finds its source when added,
    /// and marks it as music.
    /// </summary>
    static AudioSource MusicSource()
    {
        VolumeUpdater music = City.Add<VolumeUpdater>("Music", typeof(AudioSource));
        music.audioType = AudioType.MUSIC;
        return music.GetComponent<AudioSource>();
    }

    [Fact]
    public void SettingsSurviveARestart()
    {
        // With no settings in memory, the prefs manager's first read gives music 0.5 and mode 1.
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
        // Dragging the bar after a frame must write 0.8 to the settings file, which is read back
        // after Restart.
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

// The main city (Scenes.MainCity) at this test's pace, with a quest object that a day's play reaches.
class City
{
    /// <summary>
    /// References cached by Make inside the build, for the tests to read and set.
    /// </summary>
    public PlayerController Player; public ItemsCollection Items; public StatsManager Stats; public DayAndNightCycle Clock;
    public WeekManager Week; public WeekDayPanelManager WeekPanel; public GameObject BedMarker, Sleeper, Quest;
    public DialogManager Mayor; public WorkManager Work; public EggSpawner Eggs; public TimberStockPileManager Timber;
    public PointsPanelManager Points; public GiftTableManager Gifts; public FoodStallManager Stall; public PropManager Tree;

    /// <summary>
    /// Extra components are added before T, so T already finds them when it is added.
    /// </summary>
    public static T Add<T>(string name, params Type[] more) where T : Component
    {
        GameObject go = Scenes.Obj(name);
        foreach (Type t in more) go.AddComponent(t);
        return go.AddComponent<T>();
    }
    /// <summary>
    /// Returns the first live object of the type, or null if there is none.
    /// </summary>
    static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static City Build()
    {
        var c = new City();
        var settings = SystemPlayerDataForPrefs.current; // as the entry screen left them, read by the prefs manager that lives on
        EngineHost.Build(() => { Scenes.MainCity(); c.Make(); });
        // Whatever the scene build assigns to SystemPlayerDataForPrefs.current is replaced by the
        // caller's settings, so the LoadFromSave chosen by the test decides between new game and
        // Continue.
        SystemPlayerDataForPrefs.current = settings;
        return c;
    }

    /// <summary>
    /// Runs inside the build callback, so the pace and starting stats are set before the build
    /// returns to the test.
    /// </summary>
    void Make()
    {
        Player = Scenes.Player; Items = Get<ItemsCollection>(); Stats = Get<StatsManager>(); Clock = Get<DayAndNightCycle>();
        Week = Get<WeekManager>(); WeekPanel = Get<WeekDayPanelManager>(); Work = Get<WorkManager>(); Eggs = Get<EggSpawner>();
        Timber = Get<TimberStockPileManager>(); Points = Get<PointsPanelManager>(); Gifts = Get<GiftTableManager>();
        Stall = Get<FoodStallTracker>().foodStallManager;
        // Single throws unless exactly one marker is named "Bed".
        MarkerHandler bed = UnityEngine.Object.FindObjectsOfType<MarkerHandler>().Single(m => m.name == "Bed");
        BedMarker = bed.gameObject; Sleeper = bed.GameObjectToBeEnabled;
        // A 60 s day, sleep 5 times as fast, tired after one day; rested, no money, two apples; a slow tree.
        Clock.secondsToDayEnd = 60; Clock.SleepMultiplier = 5;
        Player.GetComponent<PlayerSleepTracker>().MaxDays = 1;
        Player.Stamina = 300; Player.Money = 0;
        Player.GetComponent<ItemManager>().items = new List<LightItem> { new LightItem { name = "Apple", quantity = 2 } };

        Mayor = CityShops.MayorDialog;
        Tree = CityGather.Tree;
        // A respawn time of 100 s keeps the chopped tree down through the test's day.
        Tree.respawnTime = 100;
        Quest = Scenes.Obj("QuestObject");
        // Registering the quest object with the QuestTracker is what lets its active state be
        // saved and restored.
        Get<QuestTracker>().GameObjects.Add(Quest);
    }
}
