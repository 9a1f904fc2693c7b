/*
 * Checks the platform-facing parts of the city: achievements and stats, input devices and their
 * icons, the overlay callback, zone music, the ending, the demo timer, a dated build's quit, the
 * dev mode combination and speed panel, swimming, cameras, additive scene loads and the blueprint
 * board. Build clears the achievement dictionary, builds the core city with the optional forest
 * zone and the platform part, and keeps the player. Tests that change static state
 * (PlatformManager.Platform, Application.platform, Scenes.Demo) put it back in finally so the next
 * test starts on PC.
 */
using System;
using System.Linq;
using Cinemachine;
using Steamworks;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The platform part of the city (x 470-520): achievements, devices, the Steam overlay,
// music, the ending, the demo and the expiry, dev mode, swimming, the
// cameras, scene changes, the blueprint.
public class PlatformTests : EngineTest
{
    /// <summary>
    /// Set by Build. GoTo and Through move this player.
    /// </summary>
    PlayerController player;

    // With the forest zone (CityFarm: its path door at x 390 on the street, the zone at y -100) when asked.
    void Build(bool forest = false)
    {
        // The achievement dictionary is static and would otherwise carry over from an earlier
        // test.
        SteamUserStats.Achievements.Clear();
        EngineHost.Build(() => { Scenes.CityCore(); if (forest) CityFarm.Build(); CityPlatform.Build(); });
        player = Scenes.Player;
        EngineHost.Step(2);
    }

    // The player stands at x; the host's physics sends the trigger contacts.
    void GoTo(float x, float y = 0) { player.transform.position = new Vector3(x, y, 0); EngineHost.Step(3); }
    // Exit/Interact on the forest path's door: from the street into the forest zone, or back.
    void Through(float y) { GoTo(CityFarm.ForestDoor, y); InputSystemDriver.Tap("Exit/Interact"); EngineHost.Run(1.5f); }
    // An object by name, inactive ones included, under the live objects (the HUD and the street).
    static GameObject Named(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().SelectMany(t => t.GetComponentsInChildren<Transform>(true)).First(t => t.name == name).gameObject;
    /// <summary>
    /// Uses activeInHierarchy, so an object counts as shown only if its parents are active too.
    /// </summary>
    static bool Shown(string name) => Named(name).activeInHierarchy;

    [Fact]
    public void A_trip_back_from_the_forest_sets_the_achievement_and_sleeping_saves_the_count()
    {
        Build(true);
        Through(0);
        // Entering the forest alone sets nothing. The achievement comes only on the way back.
        Assert.False(SteamUserStats.Achievements.ContainsKey("BROCULA_DUNGEON_1"));
        Through(CityFarm.ForestY);
        Assert.True(SteamUserStats.Achievements["BROCULA_DUNGEON_1"]);
        // 121 s reaches nightfall. Sleeping at the bed at x 3 for eight seconds then saves the
        // trip count and sends the days analytics event.
        EngineHost.Run(121); // nightfall
        GoTo(3);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Run(8);
        Assert.Equal(1, SaveData.current.acheivementProfile.SendToCity);
        Assert.Contains(Analytics.Events, e => e.Key == "DaysInGame");
    }

    [Fact]
    public void A_plugged_controller_switches_the_icons_and_unplugging_it_pauses()
    {
        Build();
        var sign = Named("ControllerSign").GetComponent<SpriteRenderer>();
        var pad = InputSystemDriver.AddDevice("Xbox Wireless Controller");
        EngineHost.Step(3);
        // Platform 4 is the controller and 0 the keyboard, each with its own prompt sprite.
        Assert.Equal((4, "Xbox A"), (PlatformManager.Platform, sign.sprite.name));
        InputSystemDriver.RemoveDevice(pad);
        EngineHost.Step(3);
        Assert.Equal((0, "E key", true), (PlatformManager.Platform, sign.sprite.name, Scenes.Canvases.PauseCanvas.activeSelf));
    }

    [Fact]
    public void On_a_phone_the_touch_controls_give_way_to_a_controller_each_time_it_is_plugged()
    {
        Application.platform = RuntimePlatform.Android;
        try
        {
            Build();
            Assert.Equal((5, true, false), (PlatformManager.Platform, Shown("TouchJoystick"), Shown("KeyboardHints")));
            // Plugging, unplugging and plugging again shows the switch happens on every plug, not
            // just the first.
            InputSystemDriver.RemoveDevice(InputSystemDriver.AddDevice("Xbox Wireless Controller"));
            InputSystemDriver.AddDevice("Xbox Wireless Controller");
            Assert.Equal((4, false, true), (PlatformManager.Platform, Shown("TouchJoystick"), Shown("KeyboardHints")));
        }
        finally { Application.platform = RuntimePlatform.WindowsPlayer; PlatformManager.Platform = 0; }
    }

    [Fact]
    public void On_touch_the_run_hint_shows_the_run_key_then_hides()
    {
        PlatformManager.Platform = 5;
        try
        {
            Build();
            GoTo(471);
            // Near x 471 the run hint shows the Shift key on the keyboard panel, but not the M
            // key.
            Assert.Equal((true, true, false), (Shown("Shift key"), Shown("KeyboardPanel"), Shown("M key")));
            // After 10.5 s both the Shift hint and the helper are hidden.
            EngineHost.Run(10.5f);
            Assert.False(Named("Shift key").activeSelf || Named("ControllerHelper").activeSelf);
        }
        finally { PlatformManager.Platform = 0; }
    }

    [Fact]
    public void The_steam_overlay_opens_the_pause_screen_and_leaves_it_open()
    {
        Build();
        Callback<GameOverlayActivated_t>.Raise(new GameOverlayActivated_t { m_bActive = 1 });
        Assert.True(Scenes.Canvases.PauseCanvas.activeSelf);
        // A deactivation callback leaves the pause screen open.
        Callback<GameOverlayActivated_t>.Raise(new GameOverlayActivated_t { m_bActive = 0 });
        Assert.True(Scenes.Canvases.PauseCanvas.activeSelf);
    }

    [Fact]
    public void The_forest_zone_fades_to_the_forest_theme_and_back()
    {
        Build(true);
        var music = Find<BackgroundMusic>().GetComponent<AudioSource>();
        Through(0);
        EngineHost.Run(3);
        // The volume is rounded to one decimal so a fade still settling reads 0.5.
        Assert.Equal(("forest theme", 0.5f), (music.clip.name, (float)Math.Round(music.volume, 1)));
        Through(CityFarm.ForestY);
        EngineHost.Run(3);
        Assert.Equal("city theme", music.clip.name);
    }

    [Fact]
    public void The_end_notice_then_the_bed_bring_the_mayor_and_the_end_screen()
    {
        Build();
        GoTo(480);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        // The end notice at x 480 also hides the player.
        Assert.True(Shown("GameEndNotice") && !player.gameObject.activeSelf);
        InputSystemDriver.Tap("GameEndNotifier/Close");
        GoTo(3);
        InputSystemDriver.Tap("Marker/Interact");
        // Ten and a half seconds after using the bed, the mayor's dialog is up. Two taps end it
        // and open the end screen.
        EngineHost.Run(10.5f);
        Assert.Equal("You kept the town alive.", Named("MayorDialogText").GetComponent<Text>().text);
        InputSystemDriver.Tap("Dialog/Interact");
        InputSystemDriver.Tap("Dialog/Interact");
        EngineHost.Run(1.5f);
        Assert.True(Shown("EndGameCanvas") && SteamUserStats.Achievements["BROCULA_END_GAME"]);
        InputSystemDriver.Tap("GameEndNotifier/Close");
        Assert.False(Shown("EndGameCanvas"));
    }

    [Fact]
    public void The_demo_sets_its_world_up_and_counts_down_to_the_end_message()
    {
        Scenes.Demo = true;
        try
        {
            Build();
            // The demo shows its banner, starts the first item at 5 and the week on day 6.
            Assert.Equal((true, false, 5, 6), (Shown("DemoBanner"), Shown("FullGameSign"), player.GetComponent<ItemManager>().items[0].quantity, Find<WeekManager>().CurrentDay));
            Assert.True(Find<AchievementTracker>().isDemo);
            // A one-minute limit, then 121 s run, brings the timer to zero and shows the end
            // message.
            Find<DemoTimeManager>().TotalMinutes = 1;
            EngineHost.Run(121);
            Assert.Equal(("00 : 00", true), (Named("DemoTimeText").GetComponent<Text>().text, Shown("DemoEndMessage")));
        }
        finally { Scenes.Demo = false; }
    }

    [Fact]
    public void Past_its_date_the_publisher_build_quits()
    {
        // A date two days past, in year-month-day form. About ten seconds later the build asks to
        // quit.
        EngineHost.Build(() => Scenes.Add<PublisherEnabler>("Publisher").date = DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd"));
        EngineHost.Run(10.1f);
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void The_controller_combination_shows_the_dev_panel()
    {
        Build();
        void Press(string action, int times) { for (int i = 0; i < times; i++) InputSystemDriver.Tap("DevModeListener/" + action); }
        // The combination is 11 SwitchLeft, 7 Switch, 5 downs, then 7 SendToPocket. The panel
        // stays hidden after the sixth and opens only on the seventh.
        Press("SwitchLeft", 11);
        Press("Switch", 7);
        for (int i = 0; i < 5; i++) { InputSystemDriver.Move("DevModeListener/Select", new Vector2(0, -1)); InputSystemDriver.Move("DevModeListener/Select", Vector2.zero); }
        Press("SendToPocket", 6);
        Assert.False(Shown("DevPanel"));
        Press("SendToPocket", 1);
        Assert.Equal((true, "WOW!! DEV MODE ENABLED"), (Shown("DevPanel"), Named("BatText").GetComponent<Text>().text));
    }

    [Fact]
    public void The_dev_panels_buttons_double_halve_and_reset_the_debug_speed()
    {
        Build();
        var speed = Named("DevPanel").GetComponent<SpeedIncreament>();
        speed.gameObject.SetActive(true);
        void Click(string name) => Named(name).GetComponent<Button>().onClick.Invoke();
        // A 1 s walk (5 a second at x1): the fixed steps follow the scaled time.
        float Walk() { InputSystemDriver.Move("Player/Movement", new Vector2(1, 0)); EngineHost.Step(); float x = player.transform.position.x; EngineHost.Run(1); InputSystemDriver.Move("Player/Movement", Vector2.zero); return player.transform.position.x - x; }
        // Faster doubles the time scale, so a second of walking covers 10 instead of 5.
        Click("Faster");
        Assert.Equal(("x2", 2f), (speed.text.text, Time.timeScale));
        Assert.Equal(10f, Walk(), 2);
        Click("Slower");
        // Two Slower clicks from x2 give x0.5, so each halves, and the walk covers 2.5.
        Click("Slower");
        Assert.Equal(("x(0.5)", 0.5f), (speed.text.text, Time.timeScale));
        Assert.Equal(2.5f, Walk(), 2);
        Click("Reset");
        // The frame after Reset is needed before the label and scale read x1.
        EngineHost.Step();
        Assert.Equal(("x1", 1f), (speed.text.text, Time.timeScale));
    }

    [Fact]
    public void In_the_pond_the_player_swims()
    {
        Build();
        GoTo(486);
        Assert.True(player.animator.GetBool("Swim"));
        GoTo(490);
        Assert.False(player.animator.GetBool("Swim"));
    }

    [Fact]
    public void The_cameras_follow_the_player_and_the_farming_view_restores_its_framing()
    {
        Build();
        Assert.Equal(player.transform, Find<CinemachineVirtualCamera>().m_Follow);
        GoTo(20);
        EngineHost.Run(2);
        // Two seconds after the player moves to x 20, the main camera is within 0.2 of it.
        Assert.InRange(Camera.main.transform.position.x, 19.8f, 20.2f);
        var farming = Find<FarmingCameraManager>();
        farming.ShowFarmingCamera();
        // Showing the farming view twice must not overwrite the saved framing with its own 0.14,
        // or hiding it could not restore 0.5.
        farming.ShowFarmingCamera();
        Assert.Equal(0.14f, Find<CinemachineFramingTransposer>().m_ScreenY);
        farming.HideFarmingCamera();
        Assert.Equal(0.5f, Find<CinemachineFramingTransposer>().m_ScreenY);
    }

    [Fact]
    public void The_outskirts_and_harbor_load_on_top_and_rescan_the_grid_and_the_end_returns_to_the_title()
    {
        // Every scene is registered so the outskirts and harbor can load on top of the city.
        Scenes.RegisterAll();
        Build();
        EngineHost.Run(2.5f);
        // Each loaded area adds a wall trigger and queues a grid update, giving two of each.
        Assert.Equal(2, AstarPath.active.graphUpdates.Count);
        Assert.Equal(new[] { "HarborWall", "OutskirtsWall" }, UnityEngine.Object.FindObjectsOfType<GridRecalcTrigger>().Select(g => g.name).OrderBy(n => n));
        Named("ReturnToTitle").GetComponent<Button>().onClick.Invoke();
        EngineHost.Step(2);
        Assert.Equal(Scenes.EntryIndex, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void The_blueprint_board_opens_and_closes_the_blueprint()
    {
        Build();
        // The panel is reached through the board's marker target, so it is found while still
        // inactive.
        var panel = Named("BlueprintBoard").GetComponent<MarkerHandler>().GameObjectToBeEnabled.GetComponent<BluePrintOpener>().BluePrintPanel;
        GoTo(476);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        // Opening the blueprint also flags the player as showing a dialog, and closing it clears
        // both.
        Assert.True(panel.activeInHierarchy && player.isShowingDialog);
        InputSystemDriver.Tap("Blueprint/Close");
        Assert.False(panel.activeInHierarchy || player.isShowingDialog);
    }
}
