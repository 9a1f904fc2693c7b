// A part of the main city: the player's screens and the day: settings, walking, running and attacking, dropped items and gems, the map, pause, death, day and night.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// Wires the player's HUD, screens and day systems into a city that is already built, then prints
/// what they show. Build expects the player, the HUD with its StatsManager, the background music,
/// the task manager, LoadGame and the weekday panel to exist already. It fills the HUD sliders from
/// the player's current values, lays pickables on the street, and creates the map, pause,
/// townsfolk, settings, death and weather objects, storing each screen in Canvases. Show prints the
/// HUD line, then every screen that is open, plus the saved settings file while a settings screen
/// is up.
/// </summary>
public static class CityPlayer
{
    public static void Build()
    {
        PlayerController player = Player;
        var music = Object.FindObjectOfType<BackgroundMusic>().GetComponent<AudioSource>();
        var tasks = Object.FindObjectOfType<TaskManager>();

        // The attack swing (its clip ends in HandleAttackEnd), the HUD's attack prompt, the
        // player's own sounds at the SFX volume.
        player.attackObj.AddComponent<AttackHandler>();
        ClipEvent(player.attackObj, "HandleAttackEnd", 0.3f);
        var attackPanel = Add<AttackPanelManager>("AttackPanel", Hud);
        attackPanel.AttackText = Obj("AttackText", attackPanel.gameObject, false);
        attackPanel.AttackButton = Obj("AttackButton", attackPanel.gameObject, false);
        // Player sounds follow the SFX volume; the bird preview and the rain below follow their
        // own audio types.
        player.gameObject.AddComponent<VolumeUpdater>().audioType = AudioType.SFX;
        var stats = Hud.GetComponent<StatsManager>();
        // Health is scaled to 100 and stamina to the player's MaxStamina, both starting at the
        // player's current values; money reads as $ followed by the amount, e.g. $250.
        stats.HealthSlider.maxValue = 100; stats.HealthSlider.value = player.Health;
        stats.StaminaSlider.maxValue = player.MaxStamina; stats.StaminaSlider.value = player.Stamina;
        stats.MoneyText.text = "$" + player.Money;

        // x 135-147: a dropped log, an anvil too big for the inventory, two skill gems.
        AddItem(new Item { name = "Anvil", sprite = new Sprite(), SpaceRequired = 28 });
        // Drops and gems all lie at y 0, inside the x 130 to 170 band that Show lists as lying.
        Pickable("Log", 1, At(Obj("DroppedLog"), 135));
        Pickable("Anvil", 1, At(Obj("DroppedAnvil"), 140));
        Gem(SkillPointType.Green, 145);
        Gem(SkillPointType.Blue, 147);

        // The map screen (Player/Map) marks the zone the player last walked into: the square
        // (x 130-150) or the old town (x 150-170); the map tutorial trigger at x 132.
        var map = Canvases.MapCanvas = Obj("MapCanvas", null, false);
        map.AddComponent<MapManager>();
        var zones = Add<MapHelperManager>("MapZones");
        zones.PlayerLocationsOnMap = new List<GameObject>();
        foreach (var (zone, x) in new[] { ("TownSquare", 140), ("OldTown", 160) })
        {
            var helper = At(Add<MapHelper>(zone, zones.gameObject), x);
            var area = helper.gameObject.AddComponent<BoxCollider2D>();
            // Each zone is 20 wide and centred on 140 or 160, so the two zones meet at x 150
            // without overlapping.
            area.isTrigger = true; area.size = new Vector2(20, 10);
            // Each marker is named YouAreHere plus the zone. Show strips the first 10 characters,
            // so YouAreHereOldTown prints as OldTown.
            zones.PlayerLocationsOnMap.Add(helper.PlayerLocationOnMap = Obj("YouAreHere" + zone, map, false));
        }
        var mapHint = KeyHints("MapKeyHint");
        // The tutorial trigger keeps the default collider size; its three indicators sit at x 133
        // and 134.
        var tutorial = At(Add<MapTutorialHelper>("MapTutorial"), 132);
        tutorial.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        tutorial.ClinicDoorTutorialIndicator = At(Obj("ClinicDoorIndicator"), 133);
        tutorial.MayorOfficeBuildingIndicator = At(Obj("MayorOfficeIndicator", null, false), 134);
        tutorial.MayorTableTutorialIndicator = At(Obj("MayorTableIndicator", null, false), 134);
        var hint = tutorial.gameObject.AddComponent<ControllerManager>();
        // The M key hint starts disabled and uses the hint objects created just above.
        hint.enabled = false; hint.KeyToShow = "M"; hint.controllerHelper = mapHint;

        // The pause screen (Player/Back) lists the tasks shown so far. The game's tasks, by the
        // ids its scripts show and complete (the sermon's, the cat's and the guide's come with their parts).
        tasks.singleTasks.InsertRange(0, ("001 002 004 011 017 018 019 020 033 041 042 043 044 045 046 047 048 049 050 051 052 053 "
            + "056 057 058 059 062 063 065 066").Split(' ').Select(id => new SingleTask { id = id }));
        // Created if missing, because Townsfolk below adds every panel to this list.
        tasks.nPCTaskManagers ??= new List<NPCTaskManager>();
        var pause = Canvases.PauseCanvas = Obj("PauseCanvas", null, false);
        pause.AddComponent<AudioSource>();
        var pauseMenu = pause.AddComponent<PauseManager>();
        pauseMenu.SelectSound = new AudioClip(); pauseMenu.TaskToggleSound = new AudioClip();
        pauseMenu.TutorialIndicatorObj = Obj("PauseTutorialIndicator", pause, false);
        pauseMenu.scrollRect = Add<ScrollRect>("TaskScroll", pause);
        pauseMenu.ContentBox = Obj("TaskRows", pauseMenu.scrollRect.gameObject);
        // The scroll view uses its own rect as the viewport and TaskRows as the content.
        pauseMenu.scrollRect.content = (RectTransform)pauseMenu.ContentBox.transform;
        pauseMenu.scrollRect.viewport = (RectTransform)pauseMenu.scrollRect.transform;
        // A task row is an Image, whose alpha Show reads as the highlight, plus one Text and the
        // tracked and done marks.
        var row = pauseMenu.TaskListPrefab = Prefab("TaskRow");
        row.AddComponent<Image>();
        Txt("TaskText", row);
        var rowState = row.AddComponent<TaskListItemManager>();
        rowState.SelectImage = Obj("TrackedMark", row, false);
        rowState.DoneImage = Obj("DoneMark", row, false);

        // The townsfolk list (from the settings screen, SettingsScreen/SwitchLeft): each one's
        // quest progress.
        var people = Canvases.NPCListCanvas = Obj("NPCListCanvas", null, false);
        var list = people.AddComponent<NPCListCanvasManager>();
        // Each panel gets one NPCTasks per id passed; the Librarian and the Witch get none.
        list.MayorPanel = Townsfolk(people, tasks, "Mayor", "001", "002");
        list.FarmerPanel = Townsfolk(people, tasks, "Farmer", "011", "017", "018", "019", "020");
        list.LibrarianPanel = Townsfolk(people, tasks, "Librarian");
        list.WitchPanel = Townsfolk(people, tasks, "Witch");

        // The settings screen (from the pause screen, PauseManager/SwitchLeft): rows 0 music,
        // 1 SFX, 2 birds, 3 difficulty, 4 rain, 5 language; hold Interact to quit to the menu.
        var settings = Canvases.SettingCanvas = Obj("SettingsCanvas", null, false);
        settings.AddComponent<AudioSource>().clip = new AudioClip();
        var menu = settings.AddComponent<SettingsMainCityManager>();
        menu.TimeDelay = 0.25f;
        menu.Music = music;
        menu.BirdsSFX = Add<AudioSource>("BirdsPreview", settings, false);
        menu.BirdsSFX.gameObject.AddComponent<VolumeUpdater>().audioType = AudioType.BIRD;
        // There are five scrollbars, for rows 0 to 4. Row 5, language, uses the dropdown instead,
        // which is why there are six instruction panels but only five bars.
        menu.Scrollbars = new[] { "Music", "SFX", "Birds", "Difficulty", "Rain" }.Select(r => Add<Scrollbar>(r + "Scrollbar", settings)).ToList();
        menu.InstructionPanels = Enumerable.Range(0, 6).Select(i => Obj("Instructions" + i, settings, false)).ToList();
        menu.InteractKey = Img("QuitKey", settings);
        menu.LanguageDropdown = Add<Dropdown>("LanguageDropdown", settings);
        var language = menu.LanguageDropdown.gameObject.AddComponent<LanguageManager>();
        language.dropdown = menu.LanguageDropdown;
        // The listener ignores the new index and lets LanguageManager read the dropdown itself.
        menu.LanguageDropdown.onValueChanged.AddListener(i => language.GetDropDownValue());

        // At zero health the death clip ends in HandleDeath: the death canvas; Interact moves
        // the player to the coffin (x 165), where the bat's clip starts the sleep, which saves.
        var coffin = At(Obj("Coffin"), 165);
        coffin.AddComponent<SpriteRenderer>().sprite = new Sprite();
        // The sleep and save components share one child, and that child is what the bat's
        // DeathManager gets as its SleepInitiator.
        var rest = Obj("CoffinSleep", coffin, false);
        var sleeper = rest.AddComponent<SleepInitiator>();
        sleeper.SleepingSprite = new Sprite();
        sleeper.ParentSpriteRenderer = coffin.GetComponent<SpriteRenderer>();
        var saver = rest.AddComponent<SaveHandler>();
        saver.SavePanel = Obj("CoffinSavePanel", Hud, false);
        saver.Player = player;
        // Borrows LoadGame's workResultManager, so LoadGame must already be in the scene.
        saver.workResultManager = Object.FindObjectOfType<LoadGame>().workResultManager;
        var bat = Obj("BatDeath", Hud, false);
        bat.AddComponent<Animator>();
        bat.AddComponent<DeathManager>().SleepInitiator = rest;
        ClipEvent(bat, "StartSleep", 2f);
        var death = player.gameObject.AddComponent<PlayerDeathManager>();
        death.PlayerLocationAfterDeath = coffin.transform;
        death.BatDeath = bat;
        death.DeathCanvas = Obj("DeathCanvas", null, false);
        Txt("DeathText", death.DeathCanvas).text = "You passed out. Press Interact.";
        ClipEvent(player.gameObject, "HandleDeath", 1.5f, "Die", false);

        // Rain (x 160) for 30 s after each 90 s dry spell; the weekday panel's clip hides it.
        var weather = At(Add<WeatherManager>("Weather"), 160);
        weather.ResetTimer = 90; weather.ResetOfWeatherToDefaultTimer = 30;
        // Four rain effects under the weather object, assigned in order to RainEffect1 through
        // RainEffect4.
        var rain = Enumerable.Range(1, 4).Select(i => Obj("RainEffect" + i, weather.gameObject, false)).ToArray();
        (weather.RainEffect1, weather.RainEffect2, weather.RainEffect3, weather.RainEffect4) = (rain[0], rain[1], rain[2], rain[3]);
        // Only the first effect carries the rain sound and its volume type; Show also judges rain
        // by RainEffect1 alone.
        rain[0].AddComponent<AudioSource>();
        rain[0].AddComponent<VolumeUpdater>().audioType = AudioType.RAIN;
        // The weekday panel must already exist. Its Show clip gets two events: SoundNotify at 0.2
        // s and Hide at 3 s.
        var weekPanel = Object.FindObjectOfType<WeekDayPanelManager>().gameObject;
        weekPanel.AddComponent<AudioSource>();
        weekPanel.AddComponent<HideWeekDay>();
        ClipEvent(weekPanel, "SoundNotify", 0.2f, "Show", false);
        ClipEvent(weekPanel, "Hide", 3f, "Show");
    }

    /// <summary>
    /// Both At overloads put their argument at y 0, on the street, and return it for chaining.
    /// </summary>
    static T At<T>(T c, float x) where T : Component { c.transform.position = new Vector3(x, 0, 0); return c; }
    static GameObject At(GameObject go, float x) { go.transform.position = new Vector3(x, 0, 0); return go; }

    /// <summary>
    /// Every gem gets all three diamond sprites, and skillPointType selects among them. The object
    /// is named after the type, e.g. GreenGem.
    /// </summary>
    static void Gem(SkillPointType type, float x)
    {
        var gem = At(Add<PickableSkillPoint>(type + "Gem"), x);
        Laid(gem.gameObject);
        gem.gameObject.AddComponent<SpriteRenderer>();
        gem.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        gem.skillPointType = type;
        gem.GreenDiamond = new Sprite(); gem.RedDiamond = new Sprite(); gem.BlueDiamond = new Sprite();
    }

    /// <summary>
    /// Builds a townsperson's quest panel on the list canvas, registers it with the task manager,
    /// and returns its object for the list manager's field.
    /// </summary>
    static GameObject Townsfolk(GameObject canvas, TaskManager tasks, string name, params string[] taskIds)
    {
        var panel = Add<NPCTaskManager>(name + "Panel", canvas);
        panel.nPCTasks = taskIds.Select(id => new NPCTasks { id = id }).ToList();
        panel.FillImage = Img("Progress", panel.gameObject);
        tasks.nPCTaskManagers.Add(panel);
        return panel.gameObject;
    }

    // What the screen shows of this part, for `show`: the HUD, then the screen open (with the settings file).
    public static void Show()
    {
        // Joins projected items with commas.
        string Join<T>(IEnumerable<T> xs, System.Func<T, string> f) => string.Join(", ", xs.Select(f));
        var stats = Object.FindObjectOfType<StatsManager>();
        if (stats != null)
        {
            var points = Object.FindObjectOfType<PointsPanelManager>();
            var week = Object.FindObjectOfType<WeekDayPanelManager>();
            var rain = Object.FindObjectOfType<WeatherManager>();
            var hint = Object.FindObjectOfType<ControllerHelper>();
            // Pickables on this part's stretch of street, x 130 to 170 inclusive.
            var lying = Object.FindObjectsOfType<PickableItem>().Where(d => d.transform.position.x >= 130 && d.transform.position.x <= 170);
            // One HUD line: health, stamina and money; stamina toasts; the swing and the Attack
            // button when they are active; gem counts; the clock angle; light intensity; rain; the
            // lit weekday and the panel's texts; consumption toasts; the key hint with its direct
            // children's names; and the pickables lying nearby.
            System.Console.WriteLine($"  HUD: health {stats.HealthSlider.value} stamina {stats.StaminaSlider.value} {stats.MoneyText.text}"
                + string.Concat(Object.FindObjectsOfType<StaminaLossManager>().Select(s => " [" + s.text.text + "]"))
                + (Player.attackObj.activeSelf ? " (attack swing)" : "") + (Object.FindObjectOfType<AttackPanelManager>()?.AttackButton.activeSelf == true ? " [Attack]" : "")
                + $", gems green {points.GreenText.text} red {points.RedText.text} blue {points.BlueText.text}, clock hand {stats.clockManager.transform.eulerAngles.z:0}°, light {Object.FindObjectOfType<DayAndNightCycle>()?.light2D.intensity:0.##}, "
                + $"{(rain != null && rain.RainEffect1.activeSelf ? "raining" : "dry")}, weekday {Object.FindObjectOfType<WeekManager>().CurrentDay} lit, panel \"{week.WeekText.text}\" \"{week.DayText.text}\""
                + string.Concat(Object.FindObjectsOfType<ConsumptionPanel>().Select(t => "; toast: " + t.text.text))
                + (hint != null ? $"; key hint {hint.KeyToShow} ({Join(hint.GetComponentsInChildren<Transform>().Where(k => k.parent == hint.transform), k => k.name)})" : "") + (lying.Any() ? "; lying: " + Join(lying, d => d.item.name + " at " + d.transform.position.x) : ""));
        }
        var screen = new List<string>();
        var entry = Object.FindObjectOfType<EntryScreenSettingsMenu>();
        // The entry screen's settings menu, if it is in the scene: the selected row, the first two
        // bars, the music source's actual volume and the language list.
        if (entry != null) screen.Add($"settings screen: row {entry.SelectedOption}, music bar {entry.Scrollbars[0].value:0.##} SFX bar {entry.Scrollbars[1].value:0.##}, music playing at {entry.Music.volume:0.##}, language list [{Join(entry.languageDropdown.options, o => o.text)}] on {entry.languageDropdown.value}");
        var screens = Object.FindObjectOfType<AllCanvasManager>();
        // A screen counts as open only when its canvas exists and is itself active.
        bool Open(GameObject canvas) => canvas != null && canvas.activeSelf;
        if (Open(screens?.MapCanvas))
            screen.Add("map screen, you are at: " + Join(Object.FindObjectOfType<MapHelperManager>().PlayerLocationsOnMap.Where(m => m.activeSelf), m => m.name.Substring(10)));
        if (Open(screens?.PauseCanvas))
            screen.Add("pause, tasks: " + Join(screens.PauseCanvas.GetComponentsInChildren<TaskListItemManager>(), r =>
                (r.GetComponent<Image>().color.a > 0 ? "> " : "") + r.GetComponentInChildren<Text>().text + (r.SelectImage.activeSelf ? " [tracked]" : "") + (r.DoneImage.activeSelf ? " [done]" : "")));
        if (Open(screens?.NPCListCanvas))
            screen.Add("townsfolk: " + Join(screens.NPCListCanvas.GetComponentsInChildren<NPCTaskManager>(), n => n.name.Replace("Panel", "") + " " + n.FillImage.fillAmount.ToString("0.##")));
        if (Open(screens?.SettingCanvas))
        {
            var city = screens.SettingCanvas.GetComponent<SettingsMainCityManager>();
            screen.Add($"settings screen: row {city.SelectedOption}, bars [{Join(city.Scrollbars, s => s.value.ToString("0.##"))}], quit key {city.InteractKey.fillAmount:0.##}, language list [{Join(city.LanguageDropdown.options, o => o.text)}] on {city.LanguageDropdown.value}; "
                + $"playing: music {city.Music.volume:0.##}, player {Player.GetComponent<AudioSource>().volume:0.##}");
        }
        // The prefs file is keyed by the player's Steam user id and is read only while a settings
        // screen shows; the is pattern skips the line when Load returns nothing of that type.
        if ((entry != null || Open(screens?.SettingCanvas))
            && SerializationManager.Load(Application.persistentDataPath + "/" + Steamworks.SteamUser.GetSteamID() + "-SystemPlayerDataForPrefs.conf") is SystemPlayerDataForPrefs prefs)
            screen.Add($"settings file: music {prefs.MusicVolume:0.##} SFX {prefs.SFXVolume:0.##} birds {prefs.BirdVolume:0.##} rain {prefs.RainVolume:0.##} difficulty {prefs.Difficulty}; language {LocalizationSettings.SelectedLocale}");
        var dead = Object.FindObjectOfType<PlayerDeathManager>();
        if (dead != null && dead.DeathCanvas.activeSelf) screen.Add("death screen: " + dead.DeathCanvas.GetComponentInChildren<Text>().text);
        // Any time scale other than 1 is reported, e.g. time scale 0.
        if (Time.timeScale != 1) screen.Add("time scale " + Time.timeScale);
        if (screen.Count > 0) System.Console.WriteLine("  " + string.Join("; ", screen));
    }
}
