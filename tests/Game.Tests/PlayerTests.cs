/*
 * Exercises the player's side of the city and the entry-screen settings by building scenes through
 * EngineHost, sending actions through InputSystemDriver and then asserting on components,
 * Time.timeScale and the settings file read back from disk. Most tests start from City(), which
 * builds the city core with CityPlayer and caches the player. The helpers Tap, Stick and Walk
 * always let simulated time pass after their input, so handlers and timers have run before
 * anything is asserted. Tests that change global state, such as the selected locale or
 * PlatformManager.Platform, put it back in a finally block so later tests start clean.
 */
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The player's part of the city (example/CityPlayer.cs) and the entry-screen settings,
// driven by input as the example plays them.
public class PlayerTests : EngineTest
{
    /// <summary>
    /// Set only by City(); the entry-screen and task-list tests never build it and leave it null.
    /// </summary>
    PlayerController player;

    /// <summary>
    /// Scenes are registered before the build, and three frames are stepped before the player is
    /// read so scene set-up has had frames to run.
    /// </summary>
    void City()
    {
        Scenes.RegisterAll();
        EngineHost.Build(() => { Scenes.CityCore(); CityPlayer.Build(); });
        EngineHost.Step(3);
        player = Scenes.Player;
    }

    /// <summary>
    /// The default wait of 0.1 s is enough for a single press to be handled before the test
    /// continues.
    /// </summary>
    void Tap(string action, float thenWait = 0.1f) { InputSystemDriver.Tap(action); EngineHost.Run(thenWait); }
    // The stick pushed for a frame, then let go long enough for the next push.
    void Stick(string action, float x, float y)
    {
        InputSystemDriver.Move(action, new Vector2(x, y));
        EngineHost.Step(1);
        InputSystemDriver.Move(action, Vector2.zero);
        EngineHost.Run(0.3f);
    }
    /// <summary>
    /// Moves the player by setting its position directly rather than walking, then runs half a
    /// second so whatever sits at that x can react.
    /// </summary>
    void Walk(float x) { player.transform.position = new Vector3(x, 0, 0); EngineHost.Run(0.5f); }
    /// <summary>
    /// Reloaded from disk on every read, under a name keyed by the Steam ID, so the assertions
    /// check what was saved rather than the in-memory SystemPlayerDataForPrefs.current.
    /// </summary>
    SystemPlayerDataForPrefs SettingsFile => (SystemPlayerDataForPrefs)SerializationManager.Load(Path.Combine(DataPath, SteamUser.GetSteamID() + "-SystemPlayerDataForPrefs.conf"));

    [Fact]
    public void Entry_settings_save_the_volumes_and_switch_the_language()
    {
        // The finally block clears the selected locale so the French choice made below does not
        // carry into other tests.
        try
        {
            EngineHost.Build(Scenes.EntryScreen);
            EngineHost.Step(3);
            EngineHost.Run(1f); // the menu takes input once it is a second old
            // Worked example: with SFX at 0.3, a right push ending at 0.55 shows that the music
            // moved one 0.05 step from its own 0.5; a step starting from the SFX level would give
            // 0.35.
            SystemPlayerDataForPrefs.current.SFXVolume = 0.3f; // the music row's step starts from the music's level
            // Two downward pushes reach the row whose Interact opens the settings menu looked up
            // below.
            Stick("EntryScreenOptions/Select", 0, -1);
            Stick("EntryScreenOptions/Select", 0, -1);
            Tap("EntryScreenOptions/Interact");
            var settings = Find<EntryScreenSettingsMenu>();
            Stick("EntryScreenOptions/Select", 1, 0);
            // Both the live music source and the saved file must hold the new level, so the push
            // also writes the settings.
            Assert.Equal((0.55f, 0.55f), (settings.Music.volume, SettingsFile.MusicVolume));

            // Two more rows down is the language row; its Interact shows the dropdown, and
            // choosing index 1 selects French.
            Stick("EntryScreenOptions/Select", 0, -1);
            Stick("EntryScreenOptions/Select", 0, -1);
            Tap("EntryScreenOptions/Interact");
            Dropdown.Shown.value = 1;
            Assert.Equal("fr", LocalizationSettings.SelectedLocale.Identifier.Code);
            // Reading a string-table entry confirms that localized text follows the new locale,
            // not just the locale identifier.
            Assert.Equal("Lundi", new LocalizedString("DayList", "Monday").GetLocalizedString());
        }
        finally { LocalizationSettings.SelectedLocale = null; }
    }

    [Fact]
    public void Settings_show_the_stored_difficulty_and_close_for_good()
    {
        City();
        var settings = Scenes.Canvases.SettingCanvas.GetComponent<SettingsMainCityManager>();
        settings.gameObject.SetActive(true);
        EngineHost.Step();
        // The fourth scrollbar shows the stored difficulty, and a timeScale of 0 shows that
        // opening the screen pauses the game.
        Assert.Equal((0.5f, 0f), (settings.Scrollbars[3].value, Time.timeScale));

        // No frames run between the tap and the assertion, so the close and the unpause take
        // effect within the input callback.
        InputSystemDriver.Tap("SettingsScreen/Close");
        Assert.Equal((false, 1f), (settings.gameObject.activeSelf, Time.timeScale));
        // Paused again elsewhere, a later Close does not reach the closed screen.
        Time.timeScale = 0;
        InputSystemDriver.Tap("SettingsScreen/Close");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void In_game_settings_turn_the_sounds_down_and_holding_Interact_quits_to_the_menu()
    {
        City();
        // Back opens the pause screen, and SwitchLeft moves from there to the in-game settings.
        Tap("Player/Back");
        Tap("PauseManager/SwitchLeft");
        Stick("SettingsScreen/Select", 0, -1);
        Stick("SettingsScreen/Select", 0, -1);
        // Two rows down is the SFX row; a left push lowers it from 0.5 to 0.45, on both the
        // player's AudioSource and the saved file.
        Stick("SettingsScreen/Select", -1, 0);
        EngineHost.Step();
        Assert.Equal((0.45f, 0.45f), (player.GetComponent<AudioSource>().volume, SettingsFile.SFXVolume));
        // Back on the music row, closed and reopened: a push moves the music, from its own value.
        Stick("SettingsScreen/Select", 0, 1);
        Tap("SettingsScreen/Close");
        Tap("Player/Back");
        Tap("PauseManager/SwitchLeft");
        // After reopening, a right push on the music row gives 0.55, a step from the music's own
        // 0.5 rather than from the SFX level of 0.45.
        Stick("SettingsScreen/Select", 1, 0);
        Assert.Equal(0.55f, SettingsFile.MusicVolume);

        // Press holds the action rather than tapping it; after 2.1 s held the active scene must be
        // the entry scene.
        InputSystemDriver.Press("SettingsScreen/Interact");
        EngineHost.Run(2.1f);
        Assert.Equal(Scenes.EntryIndex, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Running_costs_stamina_and_an_empty_stamina_costs_health_and_frees_the_attack()
    {
        City();
        InputSystemDriver.Move("Player/Movement", new Vector2(1, 0));
        EngineHost.Run(1f);
        // One second moving right must land between x 4.5 and 5.5.
        Assert.InRange(player.transform.position.x, 4.5f, 5.5f);
        InputSystemDriver.Press("Player/Run");
        EngineHost.Run(1.1f);
        // After 1.1 s of running stamina reads 198, and each point lost shows a "-1" popup.
        Assert.Equal(198, player.Stamina);
        Assert.Contains(Object.FindObjectsOfType<StaminaLossManager>(), s => s.text.text == "-1");

        // Starting from 1 stamina, six more seconds of running empty it and take health down to
        // 98, with the health slider matching.
        player.Stamina = 1;
        EngineHost.Run(6f);
        InputSystemDriver.Release("Player/Run");
        Assert.Equal((0, 98, 98f), (player.Stamina, player.Health, Find<StatsManager>().HealthSlider.value));

        // From 0, adding 20 and attacking once leaves 19, so an attack costs one point and shows
        // the attack object, which is hidden again within 0.4 s.
        player.AddStamina(20);
        Tap("Player/Attack");
        Assert.Equal((19, true), (player.Stamina, player.attackObj.activeSelf));
        EngineHost.Run(0.4f);
        Assert.False(player.attackObj.activeSelf);
    }

    [Fact]
    public void Dropped_items_and_gems_come_to_the_player_unless_the_inventory_has_no_room()
    {
        City();
        var items = player.GetComponent<ItemManager>();
        // Walking to x 135 picks up a log and shows the inventory message.
        Walk(135);
        Assert.Equal(1, items.GetItemQuantity("Log"));
        Assert.Contains(Object.FindObjectsOfType<ConsumptionPanel>(), t => t.text.text == "Log added to the inventory");
        Walk(140);
        EngineHost.Run(1f);
        // The anvil at x 140 must stay out of the inventory.
        Assert.False(items.hasItem("Anvil"));
        Walk(145);
        Walk(147);
        EngineHost.Run(1f);
        var points = Find<PointsPanelManager>();
        // Gems at x 145 and 147 each add one green and one blue point, shown as four-digit
        // counters.
        Assert.Equal(("0001", "0001", "0000"), (points.GreenText.text, points.BlueText.text, points.RedText.text));
    }

    [Fact]
    public void The_map_marks_the_zone_the_player_is_in()
    {
        City();
        Walk(145);
        Tap("Player/Map");
        var map = Scenes.Canvases.MapCanvas;
        // At x 145 the only active child of the map is the town-square marker.
        Assert.Equal(new[] { "YouAreHereTownSquare" }, map.GetComponentsInChildren<Transform>().Where(t => t.gameObject.activeSelf && t != map.transform).Select(t => t.name));
        Tap("Map/Close");
        InputSystemDriver.Move("Player/Movement", new Vector2(1, 0));
        EngineHost.Run(1f);
        // After Close, movement input goes to the player again: the map stays hidden and the
        // player passes x 149.
        Assert.False(map.activeSelf);
        Assert.True(player.transform.position.x > 149);
    }

    [Fact]
    public void Pause_lists_tasks_toggles_tracking_and_the_townsfolk_list_gives_the_player_back()
    {
        City();
        var tasks = Find<TaskManager>();
        tasks.ShowTask("001"); tasks.CompleteTask("001"); tasks.ShowTask("002"); // the clinic's opening (ShopsTests plays it)
        EngineHost.Step(2);
        Tap("Player/Back");
        var rows = Scenes.Canvases.PauseCanvas.GetComponentsInChildren<TaskListItemManager>();
        // Two task rows are listed, and opening the pause screen stops time.
        Assert.Equal((2, 0f), (rows.Length, Time.timeScale));
        Stick("PauseManager/Select", 0, -1);
        Tap("PauseManager/Task", 1f);
        // One row down and Task selects the second row, whose task is 001, and makes it the only
        // tracked task.
        Assert.Equal(new[] { false, true }, rows.Select(r => r.SelectImage.activeSelf));
        Assert.Equal("001", tasks.singleTasks.Single(t => t.isTracked).id);
        // Up a row and Task: the task just toggled stays tracked, the other one goes.
        Stick("PauseManager/Select", 0, 1);
        Tap("PauseManager/Task");
        Assert.Equal(new[] { true, false }, rows.Select(r => r.SelectImage.activeSelf));

        // Two SwitchLeft moves go from the pause screen through the settings screen to the
        // townsfolk list.
        Tap("PauseManager/SwitchLeft");
        Tap("SettingsScreen/SwitchLeft");
        Assert.Equal(0.5f, Scenes.Canvases.NPCListCanvas.GetComponent<NPCListCanvasManager>().MayorPanel.GetComponent<NPCTaskManager>().FillImage.fillAmount);
        Tap("NPCListCanvas/Close");
        InputSystemDriver.Move("Player/Movement", new Vector2(1, 0));
        EngineHost.Run(1f);
        // Closing the list must restore normal time and give movement back to the player.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(player.transform.position.x > 4);
    }

    // Every task the scripts show or complete is in the city's task list, with its text.
    [Fact]
    public void Every_task_the_scripts_name_is_listed_with_a_text()
    {
        // Only the main city is built, without City(), since the test needs nothing but the
        // TaskManager.
        EngineHost.Build(Scenes.MainCity);
        var tasks = Find<TaskManager>();
        foreach (string id in ("001 002 004 011 017 018 019 020 031 033 036 041 042 043 044 045 046 047 048 049 050 051 052 053 "
            + "056 057 058 059 062 063 065 066 067").Split(' '))
        {
            tasks.ShowTask(id);
            Assert.True(tasks.singleTasks.Exists(t => t.id == id && t.isVisible), id);
            // The string table must hold text for each id; a missing entry yields text containing
            // "No translation".
            Assert.DoesNotContain("No translation", new LocalizedString("TaskManagerItems", id).GetLocalizedString());
        }
    }

    [Fact]
    public void Eating_and_sleeping_stop_at_full_health_and_stamina()
    {
        City();
        player.Health = 98;
        player.GetComponent<ItemManager>().ConsumeItem("Apple");
        // An apple taken at 98 health must stop at 100 rather than going past it.
        Assert.Equal(100, player.Health);
        (player.Health, player.Stamina) = (99, player.MaxStamina - 1);
        // Sleeping from 99 health and one below max stamina must stop both at their maximums.
        player.HandleSleep();
        Assert.Equal((100, player.MaxStamina), (player.Health, player.Stamina));
    }

    [Fact]
    public void On_a_PlayStation_pad_the_map_tutorial_shows_the_pads_map_key()
    {
        // Platform 3 selects the PlayStation hint panel; the finally block sets it back to 0 for
        // other tests.
        PlatformManager.Platform = 3;
        try
        {
            City();
            // Walking to x 132 triggers the map tutorial whose hint is checked below.
            Walk(132);
            var hint = Find<ControllerHelper>();
            Assert.Equal((true, true), (hint.PSPanel.activeSelf, hint.PSMapKey.activeSelf));
        }
        finally { PlatformManager.Platform = 0; }
    }

    [Fact]
    public void A_dead_player_wakes_in_the_coffin_after_Interact_and_the_game_is_saved()
    {
        City();
        player.Health = 1;
        // Two damage at 1 health kills the player; two seconds later the death canvas must be
        // showing.
        player.DamagePlayer(2);
        EngineHost.Run(2f);
        var death = player.GetComponent<PlayerDeathManager>();
        Assert.True(death.DeathCanvas.activeSelf);
        Tap("PlayerDeathManager/Interact", 1.2f);
        // After Interact both the player and the death canvas are hidden until the wake-up.
        Assert.False(player.gameObject.activeSelf || death.DeathCanvas.activeSelf);
        EngineHost.Run(5f);
        Assert.True(player.gameObject.activeSelf);
        // Five seconds later the player is back at x 165 and a save file exists.
        Assert.Equal(165f, player.transform.position.x);
        Assert.True(File.Exists(Path.Combine(DataPath, "saves", SteamUser.GetSteamID() + "-Save.save")));
    }

    [Fact]
    public void Night_dims_the_light_a_new_day_moves_the_weekday_and_rain_comes_and_goes()
    {
        City();
        var cycle = Find<DayAndNightCycle>();
        var rain = Find<WeatherManager>().RainEffect1;
        // Marked done for the day so the test can see nightfall reset the flag to false.
        cycle.foodStallManager.isDoneForTheDay = true;
        var seen = new System.Collections.Generic.HashSet<bool>();
        // Sampling the rain once a second for 130 s and collecting the states must see both on and
        // off.
        for (int s = 0; s < 130; s++) { EngineHost.Run(1f); seen.Add(rain.activeSelf); }
        Assert.Equal(2, seen.Count);
        Assert.Equal((false, 0.33f, false), (cycle.isDay, cycle.light2D.intensity, cycle.foodStallManager.isDoneForTheDay));
        EngineHost.Run(120f);
        // A further 120 s brings the next day: the day counter is 1, the weekday index 1 reads
        // Tuesday, and the panel shows two days awake.
        Assert.Equal((true, 1, 1), (cycle.isDay, cycle.NumberOfDays, Find<WeekManager>().CurrentDay));
        Assert.Equal(("Tuesday", "Days awake: 2"), (cycle.weekDayPanelManager.WeekText.text, cycle.weekDayPanelManager.DayText.text));
    }
}
