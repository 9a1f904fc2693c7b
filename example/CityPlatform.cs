// A part of the main city: achievements, devices, the Steam overlay, music (switched at CityFarm's forest doors), the ending, the demo, dev mode, swimming, the cameras, scene changes, the blueprint.
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

public static class CityPlatform
{
    public const int OutskirtsIndex = 6, HarborIndex = 7;

    // A place on the street: a trigger the player walks into.
    static GameObject Place(string name, float x, float width = 1f)
    {
        var go = Obj(name);
        go.transform.position = new Vector3(x, 0, 0);
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.GetComponent<BoxCollider2D>().size = new Vector2(width, 1f);
        return go;
    }
    // A place whose marker (Marker/Interact) enables its target.
    static MarkerHandler Marked(string name, float x, GameObject target)
    {
        var marker = Place(name, x).AddComponent<MarkerHandler>();
        marker.GameObjectToBeEnabled = target;
        return marker;
    }

    public static void Build()
    {
        // The pause screen CityPlayer fills; a placeholder when it doesn't (the overlay and an unplugged controller open it).
        if (Canvases.PauseCanvas == null) Canvases.PauseCanvas = Obj("PauseCanvas", null, false);

        // Devices. The detector follows plugged controllers; icons, hints and touch UI follow the platform.
        var touch = Add<HideOrShowTouchManager>("TouchUI", Hud);
        touch.hideOrShowOnTouches = new List<HideOrShowOnTouch>();
        foreach (var (name, onTouch) in new[] { ("TouchJoystick", true), ("KeyboardHints", false) })
        {
            var t = Add<HideOrShowOnTouch>(name, touch.gameObject, onTouch == false);
            t.ShowOnTouch = onTouch;
            touch.hideOrShowOnTouches.Add(t);
        }
        var detector = Add<PlatformDetector>("PlatformDetector");
        detector.canDetectOnStart = true;
        detector.TouchCanvas = touch.hideOrShowOnTouches[0].gameObject;
        Add<HideOnTouch>("MouseCursorHint", Hud);
        Add<DeviceCanvasDisplay>("XboxButtonGuide", Hud).showOnPlatform = PlatformManager.Platforms.Xbox;
        var sign = Place("ControllerSign", 470);
        var icon = sign.AddComponent<KeyTypeConverter>();
        sign.AddComponent<SpriteRenderer>();
        icon.KeyName = "Interact";
        icon.PCKey = new Sprite { name = "E key" }; icon.MacKey = icon.PCKey; icon.NintendoSwitchKey = new Sprite { name = "A button" };
        icon.XBoxKey = new Sprite { name = "Xbox A" }; icon.PSKey = new Sprite { name = "PS cross" }; icon.TouchKey = new Sprite { name = "touch tap" };
        var helper = KeyHints("ControllerHelper");
        var runHint = Add<ControllerManager>("RunHint", null, false);
        runHint.KeyToShow = "Shift"; runHint.controllerHelper = helper;
        var hintZone = Place("RunHintZone", 471, 4).AddComponent<MarkerHandler>();
        hintZone.autoEnableGameObject = true; hintZone.GameObjectToBeEnabled = runHint.gameObject;

        // The Steam overlay opens the pause screen.
        Obj("SteamOverlayListener").AddComponent<SteamOverlayListener>();

        // The pond at x 484-488.
        Place("Pond", 486, 4).AddComponent<SwimManager>();

        // The camera follows the player; the virtual camera frames lower while farming.
        Camera.main.gameObject.AddComponent<CameraFollower>();
        Object.FindObjectOfType<CinemachineVirtualCamera>().gameObject.AddComponent<CMManager>();

        // The blueprint board.
        var blueprint = Add<BluePrintOpener>("BluePrint", null, false);
        blueprint.BluePrintCanvas = Obj("BluePrintCanvas", null, false);
        blueprint.BluePrintPanel = Obj("BluePrintPanel", blueprint.BluePrintCanvas, false);
        Marked("BlueprintBoard", 476, blueprint.gameObject);

        // The mayor's notice ends the game; the bed then plays the ending.
        var bed = Object.FindObjectsOfType<MarkerHandler>().First(m => m.name == "Bed").GameObjectToBeEnabled.GetComponent<SleepInitiator>();
        var sleepForever = Add<StartSleepingForever>("SleepForever", null, false);
        sleepForever.sleepInitiator = bed;
        sleepForever.characterControllers = Object.FindObjectsOfType<CharacterController>().ToList();
        sleepForever.EndGameCanvas = Obj("EndGameCanvas", Hud, false);
        Txt("TheEnd", sleepForever.EndGameCanvas).text = "The End";
        bed.EndingNPCGameObject = Obj("EndingMayor", bed.transform.parent.gameObject, false);
        var mayor = Add<DialogManager>("MayorDialog", bed.EndingNPCGameObject, false);
        mayor.NPCName = "Mayor";
        mayor.DialogPanel = Obj("MayorDialogPanel", Hud, false);
        mayor.DialogText = Txt("MayorDialogText", mayor.DialogPanel);
        mayor.CharacterDialogs = new[] { new Dialog { text = new[] { "You kept the town alive.", "Rest now, for good." }, GMToEnable = sleepForever.gameObject } };
        bed.MayorDialog = mayor.gameObject;
        var notice = Place("MayorsNotice", 480);
        var ending = Add<GameEndNotifier>("GameEndNotifier", null, false);
        ending.sleepInitiator = bed;
        ending.GameEndNotifierCanvas = Obj("GameEndNotice", Hud, false);
        Txt("GameEndText", ending.GameEndNotifierCanvas).text = "The town's last night: sleep in your bed to end the game.";
        ending.MarkerParent = notice;
        ending.markerHandler = notice.AddComponent<MarkerHandler>();
        ending.markerHandler.GameObjectToBeEnabled = ending.gameObject;

        // The controller combination shows the dev panel with the debug speed and its buttons.
        var dev = Add<DevModeEnabler>("DevModeEnabler");
        dev.ResetTime = 30;
        dev.DevObject = Obj("DevPanel", Hud, false);
        var speed = dev.DevObject.AddComponent<SpeedIncreament>();
        speed.text = Txt("SpeedText", dev.DevObject);
        speed.text.text = "x1";
        Add<Button>("Faster", dev.DevObject).onClick.AddListener(speed.Increament);
        Add<Button>("Slower", dev.DevObject).onClick.AddListener(speed.Decreament);
        Add<Button>("Reset", dev.DevObject).onClick.AddListener(() => speed.RESET = true); // the one-shot RESET, run on its next Update

        // The outskirts (6) and the harbor (7) load on top of the city; each rescans its grid.
        if (Object.FindObjectOfType<AstarPath>() == null) Obj("Pathfinder").AddComponent<AstarPath>();
        Obj("SceneHandler").AddComponent<SceneHandlerDynamic>();
        var toTitle = Add<Button>("ReturnToTitle", sleepForever.EndGameCanvas);
        toTitle.onClick.AddListener(toTitle.gameObject.AddComponent<SceneChanger>().GoToForest);

        // The demo's banner, the full game's sign; in the demo its setup and countdown.
        Add<ShowInDemo>("DemoBanner", Hud).isDemo = Demo;
        Add<HideInDemo>("FullGameSign", Hud).isDemo = Demo;
        if (Demo) BuildDemo();
    }

    static void BuildDemo()
    {
        var demo = Obj("Demo", null, false).AddComponent<DemoHandler>();
        demo.Player = Player.gameObject;
        demo.PlayerSpawnLocation = Obj("DemoSpawn").transform;
        demo.PlayerSpawnLocation.position = Vector3.zero;
        demo.weekManager = Object.FindObjectOfType<WeekManager>();
        demo.DoctorNPC = Obj("Doctor", null, false);
        demo.BaristaNPC = Obj("Barista", null, false);
        demo.BaristaStartLocation = Obj("BaristaStart").transform;
        demo.CoffeeShopCustomerSpawner = Object.FindObjectOfType<CustomerSpawner>() ?? Add<CustomerSpawner>("CoffeeShopCustomers", null, false);
        demo.TotalShiftTime = 120;
        demo.workManager = Object.FindObjectOfType<WorkManager>();
        if (demo.workManager.workingPlace.Count == 0) demo.workManager.workingPlace.Add(new WorkingPlace { Name = "Coffee Shop" });
        demo.lightItems = new List<LightItem> { new LightItem { name = "Apple", quantity = 5 } };
        demo.giftTableManager = Object.FindObjectOfType<GiftTableManager>();
        demo.pillarInfos = new List<PillarInfo>();
        demo.UnBuiltChickenCoop = Obj("UnbuiltCoop"); demo.BuiltChickenCoop = Obj("BuiltCoop", null, false);
        demo.taskToDisable = Add<ShowTask>("CoopTask");
        demo.placements = new Placement[0];
        demo.placementProfiles = new List<PlacementProfile>();
        demo.gameObject.SetActive(true);
        var clock = Add<DemoTimeManager>("DemoTime", Hud);
        clock.TotalMinutes = 5;
        clock.HourText = Txt("DemoTimeText", clock.gameObject);
        clock.HourText.text = "00 : 05"; // as the canvas reads before the first tick
        clock.DemoEndMessage = Obj("DemoEndMessage", Hud, false);
        Txt("DemoEndText", clock.DemoEndMessage).text = "Thanks for playing the demo!";
    }

    // The additive scenes: a stretch of street with its own walls, whose grid is rescanned on load.
    public static void Outskirts() => Wall("OutskirtsWall", 516);
    public static void Harbor() => Wall("HarborWall", 520);
    static void Wall(string name, float x) => Obj(name).AddComponent<GridRecalcTrigger>().gameObject.AddComponent<BoxCollider2D>().transform.position = new Vector3(x, 0, 0);

    // What the screen shows of this part, for `show`.
    public static void Show()
    {
        GameObject Find(string name) => Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        string Text(string name) => Find(name)?.GetComponentInChildren<Text>()?.text;
        var shown = new[] { "BluePrintPanel", "GameEndNotice", "EndGameCanvas", "DevPanel", "DemoBanner", "FullGameSign", "DemoEndMessage" }.Where(n => Find(n) != null).ToList();
        if (Canvases?.PauseCanvas != null && Canvases.PauseCanvas.activeInHierarchy) shown.Insert(0, "pause screen");
        if (Find("MayorDialogText") != null) shown.Add($"mayor \"{Text("MayorDialogText")}\"");
        if (Find("SpeedText") != null) shown.Add("speed " + Text("SpeedText"));
        if (Find("DemoTimeText") != null) shown.Add("demo time " + Text("DemoTimeText"));
        var music = Object.FindObjectOfType<BackgroundMusic>()?.GetComponent<AudioSource>();
        var helper = Find("ControllerHelper")?.transform;
        var hint = helper == null ? "none" : string.Join(" ", helper.GetComponentsInChildren<Transform>().Where(t => t.parent == helper && t.gameObject.activeInHierarchy).Select(t => t.name));
        System.Console.WriteLine($"  platform {PlatformManager.Platform}, interact icon {Object.FindObjectOfType<KeyTypeConverter>()?.GetComponent<SpriteRenderer>().sprite?.name}, run hint {hint}, "
            + $"music {music?.clip?.name} {music?.volume:0.00}, swimming {Object.FindObjectOfType<PlayerController>()?.animator.GetBool("Swim") == true}, camera x {Camera.main?.transform.position.x:0.#}, framing y {Object.FindObjectOfType<CinemachineFramingTransposer>()?.m_ScreenY:0.##}, walls {Object.FindObjectsOfType<GridRecalcTrigger>().Length}");
        System.Console.WriteLine($"  on screen: {string.Join(", ", shown)}; achievements {string.Join(", ", Steamworks.SteamUserStats.Achievements.Keys.Select(k => k.Replace("BROCULA_", "")))}");
    }
}
