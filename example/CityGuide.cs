// A part of the main city: prompts, notifications, tasks and quests, the tutorials.
// x 185 notice board (tap: a modal message), x 192 task board (hold: a new task), x 200 locked shed
// ("not available" until the guide is done), x 210 Bat the guide (tap: the first day's guided steps),
// x 222 the feather Bat asks for (shown once the guide starts), x 228 Bat's roost; then x 216 the young
// tree to chop (logs to the timber pile, x 256), x 205 the sawhorse Bat sets up. The HUD gets the
// button prompt, the quest panel, the slides, the guide's dialog box and the indicator sound.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

public static class CityGuide
{
    // What `show` reads and the part's tests look at.
    public static MarkerManager Prompt;
    public static QuestManager Quest;
    public static CraftingInitiator SawHorse;
    public static GameObject Slides, DialogPanel, Tip, Bat, ShedOpen, PathBlocker, Welcome;
    static readonly List<GameObject> indicators = new List<GameObject>();
    static readonly Dictionary<GameObject, GameObject> holdPanels = new Dictionary<GameObject, GameObject>();

    public static void Build()
    {
        indicators.Clear(); holdPanels.Clear();
        var player = Player.gameObject;
        Prompt = BuildPrompt();
        var q = Obj("QuestPanel", Hud);
        q.AddComponent<AudioSource>().clip = new AudioClip();
        Quest = q.AddComponent<QuestManager>();
        Quest.text = Txt("QuestText", q);
        Quest.text.text = "Explore the town";
        Quest.PanelObject = q;
        q.AddComponent<Animator>();
        var sound = Obj("TutorialIndicatorSound", Hud);
        sound.AddComponent<AudioSource>().clip = new AudioClip();
        sound.AddComponent<TutorialIndicatorSoundManager>().TimeToNextSound = 3;
        sound.AddComponent<TutorialIndicatorSoundManager1>();
        AddItem(new Item { name = "Feather", sprite = new Sprite(), SpaceRequired = 1 });
        var tasks = Object.FindObjectOfType<TaskManager>();
        tasks.singleTasks.Add(new SingleTask { id = "G01" });
        tasks.singleTasks.Add(new SingleTask { id = "G02" });

        // x 185: the notice board; its canvas's show clip hands the message to NotificationManager,
        // Interact hides it (the hide clip ends it).
        var board = Place("NoticeBoard", 185);
        var notice = Obj("NoticeCanvas", null, false);
        notice.AddComponent<Animator>();
        notice.AddComponent<NotificationManager>();
        var message = Prefab("NoticeMessage");
        Txt("Text", message).text = "Welcome to town! Bat the guide waits by the road.";
        ClipEvent(notice, "UpdateMessage", 0f, arg: message);
        ClipEvent(notice, "HandleHideNotificationComplete", 0.5f, "HideNotification");
        board.AddComponent<MarkerHandler>().GameObjectToBeEnabled = notice;

        // x 192: the task board, held for a second, pins the first task.
        var taskBoard = Place("TaskBoard", 192);
        var hold = taskBoard.AddComponent<MarkerHandler>();
        hold.isHold = true;
        hold.GameObjectToBeEnabled = Obj("TaskNote", taskBoard, false);
        hold.GameObjectToBeEnabled.AddComponent<ShowTask>().TaskId = "G01";

        // x 200: the shed, locked (marker off) until the guide is done.
        var shed = Place("Shed", 200);
        var shedMarker = shed.AddComponent<MarkerHandler>();
        shedMarker.GameObjectToBeEnabled = ShedOpen = Obj("ShedOpen", shed, false);
        shed.AddComponent<MarkerUnavailableHandler>().MessageName = "ShedLockedMessage";
        shedMarker.enabled = false;

        // x 210: Bat and its dialogs; each dialog's end enables the next step.
        var bat = Bat = Place("Bat", 210);
        var batMarker = bat.AddComponent<MarkerHandler>();
        bat.AddComponent<MarkerUnavailableHandler>().MessageName = "BatRestingMessage";
        var talk = Obj("BatDialog", bat, false).AddComponent<DialogManager>();
        batMarker.GameObjectToBeEnabled = talk.gameObject;
        DialogPanel = Obj("GuideDialogPanel", Hud, false);
        talk.NPCName = "Bat";
        talk.DialogPanel = DialogPanel;
        talk.NPCNameText = Txt("Name", DialogPanel);
        talk.DialogText = Txt("Text", DialogPanel);
        var batIndicator = Indicator("BatIndicator", bat, false);
        var root = Obj("Guide");
        var step1 = Obj("GuideStep1", root, false);
        var found = Obj("FeatherFound", root, false);
        var step3 = Obj("GuideStep3", root, false);
        talk.CharacterDialogs = new[]
        {
            new Dialog { text = new[] { "Hello! I'm Bat, the town's guide.", "Read my guide board, then find the feather I dropped." }, GMToEnable = step1 },
            new Dialog { text = new[] { "My feather fell east of here." } },
            new Dialog { text = new[] { "My feather! Thank you.", "The clock runs again. Sleep in your bed at night: it saves the day." }, GMToEnable = step3 },
            new Dialog { text = new[] { "Take the stone axe lying east of here and chop the young tree west of my roost.", "Then carry four logs to the timber pile." } },
            new Dialog { text = new[] { "Four logs! I set a sawhorse up by the shed." } },
            new Dialog { text = new[] { "Open the sawhorse, add Flitch and hold Craft: the logs come from the pile.", "Bring me five flitches." } },
            new Dialog { text = new[] { "Five flitches, please: saw some more at the sawhorse (hold Craft)." } },
            new Dialog { text = new[] { "Five flitches! You are ready for the town.", "That's all from me. Enjoy the town!" } },
        };

        // Step 1: the clock stops, the tasks move on, the slides open, the feather and its indicator show.
        step1.AddComponent<TutorialClockManager>().StopTime = true;
        step1.AddComponent<CompleteTask>().TaskId = "G01";
        step1.AddComponent<ShowTask>().TaskId = "G02";
        step1.AddComponent<TutorialForSawHorse>().dialogManager = talk;
        var featherIndicator = Indicator("FeatherIndicator", step1, true, 222);
        var blocker = PathBlocker = Obj("PathBlocker", step1);
        blocker.transform.position = new Vector3(226, 0, 0);
        blocker.AddComponent<BoxCollider2D>().size = new Vector2(1, 200); // across the way east
        var items = step1.AddComponent<TutorialItemManager>();
        items.BatDialogManager = talk;
        items.playerTutorialHelperItems = new List<PlayerTutorialHelperItem> { new PlayerTutorialHelperItem
            { itemname = "Feather", dialognum = 2, PlayerBlocker = blocker, TutorialIndicator = batIndicator, PreviousTutorialIndicators = new List<GameObject> { featherIndicator } } };
        var checker = step1.AddComponent<PlayerItemCheckerEnabler>();
        checker.ItemName = "Feather"; checker.ItemQuantity = 1; checker.ObjectToEnable = found;
        found.AddComponent<CompleteTask>().TaskId = "G02";
        var toast = Obj("TaskNotification", step1).AddComponent<TaskNotificationCanvasManager>();
        toast.NotificationText = Txt("Text", toast.gameObject);
        toast.NotificationText.text = "Your task list changed";
        var guideBoard = Place("GuideSlides", 210, step1);
        Slides = Obj("SlidesCanvas", Hud, false);
        var slide = Slides.AddComponent<TutorialUpdater>();
        slide.TutorialImage = Img("Image", Slides); slide.TutorialText = Txt("Text", Slides);
        var manager = guideBoard.AddComponent<TutorialManager>();
        manager.TutorialCanvas = Slides;
        manager.tutorialItems = new[] { "Walk with the stick, run with Run.", "Tap Interact at a prompt; hold it when the ring shows.", "Your tasks are listed at the top of the screen." }
            .Select(t => new TutorialItem { sprite = new Sprite(), text = t }).ToList();
        guideBoard.AddComponent<UpdateTutorialOnDestroy>().destroyMessage = "Find Bat's feather";
        var feather = Place("Feather", 222, step1);
        var pick = feather.AddComponent<PickableItem>();
        pick.item = new LightItem { name = "Feather", quantity = 1 };
        pick.Speed = 5; pick.Player = player;
        feather.AddComponent<UpdateTutorialOnDestroy>().destroyMessage = "Bring the feather to Bat";

        // Step 3: the clock runs again, a tip shows and hides with Bat's indicator, Bat flies to its
        // roost and rests (its marker off for 30 s), the shed opens.
        step3.AddComponent<TutorialClockManager>().StopTime = false;
        Tip = Obj("GuideTip", step3);
        Txt("Text", Tip).text = "Tip: the shed by the road is open now.";
        var hide = Tip.AddComponent<TutorialAutoHide>();
        hide.TimeToHide = 4; hide.TutorialBackgroundPanel = batIndicator;
        var roost = Obj("BatRoost", step3);
        roost.transform.position = new Vector3(228, 0, 0);
        roost.AddComponent<TutorialMayorPosition>().MayorNPC = bat;
        var rest = step3.AddComponent<MarkerDisabler>();
        rest.markerHandler = batMarker; rest.ShouldAutoEnable = true; rest.AutoEnableTimer = 30;
        step3.AddComponent<MarkerEnabler>().markerHandler = shedMarker;
        step3.AddComponent<TutorialForSawHorse>().dialogManager = talk; // Bat's next dialog: the tree and the logs

        // x 216: the young tree (its stump goes with it), there once Bat asks for its logs (dialog 3 enables the
        // timber pile's tutorial, which holds it); chopped down, the timber pile's indicator shows.
        var pile = Object.FindObjectOfType<TimberStockPileManager>().gameObject;
        var timberStep = Obj("TimberTutorial", pile, false);
        var tree = Place("TutorialTree", 216, timberStep);
        var chop = tree.AddComponent<CraftingItem>();
        chop.CraftingItemName = "Tree"; chop.ItemRequired = "Stone Axe"; chop.isHold = true;
        chop.Health = chop.healthPerItemUsed = 1;
        var log = Prefab("TutorialLog");
        log.AddComponent<SpriteRenderer>().sprite = new Sprite();
        log.AddComponent<Rigidbody2D>(); log.AddComponent<CircleCollider2D>();
        var carry = log.AddComponent<CarryableItem>();
        carry.ItemName = "Log"; carry.offset = new Vector3(0, 1, 0); carry.ThrowForce = 3;
        chop.ExtractedItems = new[] { log }; chop.numberOfExtractedItems = 4;
        chop.extractedSkillPoints = new List<ExtractedSkillPoints>();
        tree.AddComponent<PlacementTableItemDestroy>().placement = Object.FindObjectOfType<Placement>();
        tree.AddComponent<UpdateTutorialOnDestroy>().destroyMessage = "Carry four logs to the timber pile";
        var felled = tree.AddComponent<TreeTutorialManager>();
        felled.BatNPC = bat;

        // The timber pile (CityGather, x 256) gets the tutorial Bat's dialog 3 enables: Bat's marker
        // is off until the fourth log lands on the pile, then Bat's dialog moves on and its indicator shows.
        var timber = timberStep.AddComponent<TutorialForTimberStockPile>();
        timber.markerHandler = batMarker; timber.dialogManager = talk; timber.BatTutorialIndicator = batIndicator;
        timber.tutorialIndicator = felled.tutorialIndicator = Indicator("TimberIndicator", timber.gameObject, false, 256);
        talk.CharacterDialogs[3].GMToEnable = timber.gameObject;

        // x 205: the sawhorse Bat's dialog 4 sets up: it saws the pile's logs into Flitch; set up, Bat's
        // indicator shows, its dialog moves on and Bat flies over to it (x 207.5).
        AddItem(new Item { name = "Flitch", sprite = new Sprite(), SpaceRequired = 1 });
        var sawStep = Obj("SawHorseStep", root, false);
        talk.CharacterDialogs[4].GMToEnable = sawStep;
        var flight = Obj("BatFlight", step3);
        var mover = flight.AddComponent<CharacterMover>();
        mover.GMParent = bat; mover.speed = 4; mover.shouldNotDisappear = true; mover.BirdAnimator = bat.AddComponent<Animator>();
        mover.Destination = Obj("BatBySawHorse", flight).transform;
        mover.Destination.position = new Vector3(207.5f, 0, 0);
        mover.enabled = false;
        var tracker = step3.AddComponent<SawHorseBatTracker>();
        tracker.dialogManager = talk; tracker.characterMover = mover;
        SawHorse = SawHorseStation(sawStep);
        SawHorse.gameObject.AddComponent<SawHorseTutorialHelper>().TutorialIndicator = batIndicator;
        // By Bat: each time the player comes in, Bat's dialog is chosen by the flitches carried.
        var check = Place("FlitchCheck", 207.5f, sawStep).AddComponent<SawHorseFlitchChecker>();
        check.dialogManager = talk; check.FailDialogNumber = 6; check.SuccessDialogNumber = 7;
        var done = Obj("GuideDone", root, false);
        talk.CharacterDialogs[7].GMToEnable = done;
        done.AddComponent<TutorialSawHorseIndicatorHiding>();

        // A continued game: Bat greets the player a second after the city loads.
        var welcome = Welcome = Obj("WelcomeBackBat", Hud, false);
        Txt("Text", welcome).text = "Welcome back! Bat missed you.";
        var welcomeHide = welcome.AddComponent<TutorialAutoHide>();
        welcomeHide.TimeToHide = 4; welcomeHide.TutorialBackgroundPanel = Obj("WelcomeBackground", Hud, false);
        Obj("BatOnLoad").AddComponent<BatOnLoadEnabler>().BatOnLoad = welcome;
    }

    // The sawhorse (under the given step, x 205): tap Interact for its recipe, Crafting/AddToCraft takes
    // a log from the timber pile, hold Crafting/Craft by it to saw (2 Flitch a log).
    static CraftingInitiator SawHorseStation(GameObject step)
    {
        CityShops.CraftingUI();
        var station = Place("SawHorse", 205, step);
        station.AddComponent<CraftingParent>();
        var marker = station.AddComponent<MarkerHandler>();
        station.AddComponent<AudioSource>();
        var saw = station.AddComponent<CraftingInitiator>();
        station.AddComponent<SawHorseExtras>();
        saw.CraftingInitiatorName = "SawHorse"; saw.ShouldUseItemsFromAnotherObject = true;
        saw.RecepiePanelPrefab = CityShops.Stove.RecepiePanelPrefab; saw.ProgressBarSliderPrefab = CityShops.Stove.ProgressBarSliderPrefab;
        saw.ProgressBarSliderLocation = station.transform;
        var flitch = Pickable("Flitch", 1, Prefab("Flitch"));
        saw.recepies = new List<Recepie> { new Recepie { RecepieName = "Flitch", TimeToCook = 1, RecepieQuantity = 2, RecepiePrefab = flitch,
            recepieItems = new[] { new RecepieItem { ItemName = "Log", ItemQuantity = 1 } }, extractedSkillPoints = new List<ExtractedSkillPoints>() } };
        var preinit = Obj("Preinit", station, false);
        preinit.AddComponent<CraftingPreinit>().CraftingInitorObject = saw;
        saw.CraftingPreinitObject = marker.GameObjectToBeEnabled = preinit;
        return saw;
    }

    // A place on the street with a trigger a player walks into.
    static GameObject Place(string name, float x, GameObject parent = null)
    {
        var go = Obj(name, parent);
        go.transform.position = new Vector3(x, 0, 0);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite();
        var box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true; box.size = new Vector2(2, 2);
        return go;
    }

    static GameObject Indicator(string name, GameObject parent, bool active, float x = 0)
    {
        var go = Obj(name, parent, active);
        if (x != 0) go.transform.position = new Vector3(x, 1, 0);
        go.AddComponent<TutorialIndicatorNotifier>();
        indicators.Add(go);
        return go;
    }

    // The HUD's button prompt: one canvas a platform, four buttons (A, B, X, Y) with fill rings.
    static MarkerManager BuildPrompt()
    {
        var m = Add<MarkerManager>("ButtonPrompt", Hud);
        m.isDefault = true; m.SelectedKey = new[] { "", "", "A" }; m.holdTimeout = 1;
        m.UnselectedItemsOpacity = m.UnselectedItemsOpacityTouch = 0.4f; m.offset = new Vector3(0, 60, 0);
        var f = typeof(MarkerManager);
        foreach (var (canvas, holdPanel, images, fills) in new[] {
            ("PCSwitchCanvas", "HoldPanelPC", "buttonImagesPC", "PCFillImages"),
            ("XBoxSwitchCanvas", "HoldPanelXBox", "buttonImagesXBox", "XBoxFillImages"),
            ("PSSwitchCanvas", "HoldPanelPS", "buttonImagesPS", "PSFillImages"),
            ("NintendoSwitchCanvas", "HoldPanelSwitch", "buttonImages", "switchFillImages"),
            ("TouchCanvas", "HoldPanelTouch", "buttonImagesTouch", "TouchFillImages") })
        {
            var c = Obj(canvas, m.gameObject, false);
            f.GetField(canvas).SetValue(m, c);
            f.GetField(holdPanel).SetValue(m, holdPanels[c] = Obj("HoldPanel", c, false));
            f.GetField(images).SetValue(m, new[] { "A", "B", "X", "Y" }.Select(k => Img(k, c)).ToArray());
            f.GetField(fills).SetValue(m, new[] { "A", "B", "X", "Y" }.Select(k => Img(k + "Ring", c)).ToArray());
        }
        m.ButtonATouch = Add<Button>("ATouch", m.TouchCanvas); m.ButtonBTouch = Add<Button>("BTouch", m.TouchCanvas);
        m.ButtonXTouch = Add<Button>("XTouch", m.TouchCanvas); m.ButtonYTouch = Add<Button>("YTouch", m.TouchCanvas);
        return m;
    }

    // What the screen shows of this part, for `show`: the pop-ups (prompt, bat, toasts, message,
    // task notice), then the tasks, the quest and the guide.
    public static void Show()
    {
        if (Prompt == null) return;
        var pops = new List<string>();
        var canvas = new[] { Prompt.PCSwitchCanvas, Prompt.XBoxSwitchCanvas, Prompt.PSSwitchCanvas, Prompt.NintendoSwitchCanvas, Prompt.TouchCanvas }.FirstOrDefault(c => c.activeSelf);
        if (canvas != null)
            pops.Add($"prompt [{Prompt.SelectedKey[2]}] on {canvas.name}" + (holdPanels[canvas].activeSelf ? $", hold ring {canvas.GetComponentsInChildren<Image>().First(i => i.name == "ARing").fillAmount:0.00}" : ""));
        var bat = Object.FindObjectOfType<BatNotificationManager>();
        if (bat != null && bat.BatNotficationPanel.activeInHierarchy) pops.Add("bat: " + bat.NotificationText.text);
        pops.AddRange(Object.FindObjectsOfType<ConsumptionPanel>().Select(p => "toast: " + p.text.text));
        var modal = Object.FindObjectOfType<NotificationManager>();
        if (modal != null) pops.AddRange(modal.GetComponentsInChildren<Text>().Select(t => "message: " + t.text));
        pops.AddRange(Object.FindObjectsOfType<TaskNotificationCanvasManager>().Select(t => "task notice: " + t.NotificationText.text));
        if (pops.Count > 0) System.Console.WriteLine("  " + string.Join(" | ", pops));
        var list = Object.FindObjectOfType<TaskPanelManager>();
        var tasks = list == null ? "" : string.Join(", ", list.GetComponentsInChildren<Text>().Select(t => t.text));
        var guide = new List<string> { $"tasks [{tasks}]", "quest: " + Quest.text.text };
        if (DialogPanel.activeSelf) guide.Add(string.Join(": ", DialogPanel.GetComponentsInChildren<Text>().Select(t => t.text)));
        if (Slides.activeSelf) guide.Add("slide: " + Slides.GetComponent<TutorialUpdater>().TutorialText.text);
        if (Tip != null && Tip.activeInHierarchy) guide.Add(Tip.GetComponentInChildren<Text>().text);
        if (Welcome.activeSelf) guide.Add(Welcome.GetComponentInChildren<Text>().text);
        guide.Add($"Bat at x {Bat.transform.position.x}{(ShedOpen.activeSelf ? ", the shed is open" : "")}{(PathBlocker != null && PathBlocker.activeInHierarchy ? ", the path east is blocked" : "")}");
        var shown = indicators.Where(i => i != null && i.activeInHierarchy).Select(i => i.name).ToList();
        if (shown.Count > 0) guide.Add("indicators: " + string.Join(", ", shown));
        System.Console.WriteLine("  " + string.Join(" | ", guide));
    }
}
