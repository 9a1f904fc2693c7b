/*
 * Checks the city's guide systems on a fully built main city: input prompts, Bat's notifications,
 * toasts, the modal message, the task list, and the first-day quest chain with Bat. xUnit creates
 * a new instance per test, so the constructor builds a fresh city each time. Tests move the player
 * by teleporting to street positions (the welcome sign at 185, the task post at 192, the shed at
 * 200, Bat at 210, the tree at 216, the feather at 222, Bat's roost at 228, the study table at
 * 288). Quest progress is read from Bat's DialogManager quest number. Feathered jumps the chain to
 * just after the feather is returned, so later quest steps can be tested on their own.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

// Prompts, notifications, tasks and quests, the first day's guide: the city's guide part.
public class GuideTests : EngineTest
{
    public GuideTests()
    {
        // The prefs flag is set before the city is built so startup code sees it.
        SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs { LoadFromSave = 1 };
        EngineHost.Build(Scenes.MainCity);
        EngineHost.Step(2);
    }

    /// <summary>
    /// Three frames after teleporting let the trigger contacts arrive before the next action.
    /// </summary>
    static void Walk(float x) { Scenes.Player.transform.position = new Vector3(x, 0, 0); EngineHost.Step(3); }
    static void Tap(string action) { InputSystemDriver.Tap(action); EngineHost.Step(3); }
    static string Bat => Find<BatNotificationManager>().NotificationText.text;
    /// <summary>
    /// Every Text under the task panel, in order, so a test can check the listed rows exactly.
    /// </summary>
    static string[] TaskRows => Find<TaskPanelManager>().GetComponentsInChildren<Text>().Select(t => t.text).ToArray();

    [Fact]
    public void A_prompt_shows_its_key_and_ring_and_tap_or_hold_opens_its_object()
    {
        Walk(192);
        var m = CityGuide.Prompt;
        Assert.True(m.PCSwitchCanvas.activeSelf && m.HoldPanelPC.activeSelf);
        // The selected button is fully opaque and the others are dimmed to alpha 0.4.
        Assert.Equal((1f, 0.4f), (m.buttonImagesPC[0].color.a, m.buttonImagesPC[1].color.a));
        // Both the prompt manager's action and the marker's action are held, as a real key press
        // would trigger both.
        InputSystemDriver.Press("MarkerManager/Interact");
        InputSystemDriver.Press("Marker/Interact");
        EngineHost.Run(0.5f);
        // Half a second in, the ring is about half full, which makes the hold one second long.
        Assert.InRange(m.PCFillImages[0].fillAmount, 0.4f, 0.6f);
        Assert.DoesNotContain(Object.FindObjectsOfType<ShowTask>(), t => t.TaskId == "G01");
        // 1.3 s in total passes the one-second hold, so the task note has now opened.
        EngineHost.Run(0.8f);
        Assert.Contains(Object.FindObjectsOfType<ShowTask>(), t => t.TaskId == "G01"); // held past a second (20 ticks of 0.05 s): the task note is out

        InputSystemDriver.Release("Marker/Interact");
        Walk(185);
        Tap("Marker/Interact");
        Assert.True(Find<NotificationManager>() != null);
        Walk(200);
        Assert.Equal("The shed is locked. Bat has the key.", Bat);
    }

    [Fact]
    public void On_touch_the_prompt_dims_the_other_buttons()
    {
        // The platform is switched before Restart, because the constructor already built the city
        // for PC. It is reset in finally so later tests start on PC again.
        PlatformManager.Platform = PlatformManager.Platforms.AndroidTouch;
        try
        {
            Restart();
            SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs { LoadFromSave = 1 };
            EngineHost.Build(Scenes.MainCity);
            EngineHost.Step(2);
            Walk(185);
            var m = CityGuide.Prompt;
            Assert.True(m.TouchCanvas.activeSelf && m.ButtonATouch.gameObject.activeSelf && !m.ButtonBTouch.gameObject.activeSelf);
            Assert.Equal((1f, 0.4f), (m.buttonImagesTouch[0].color.a, m.buttonImagesTouch[1].color.a));
            Walk(288); // the study table: research started, the key turns to Y and its button shows instead
            Tap("Marker/Interact");
            InputSystemDriver.Press("StudyTable/Interact");
            EngineHost.Run(0.5f);
            // Index 2 of SelectedKey is the study table's key. It becomes "Y", swapping the A
            // button's visibility for Y's.
            Assert.Equal(("Y", true, false), (m.SelectedKey[2], m.ButtonYTouch.gameObject.activeSelf, m.ButtonATouch.gameObject.activeSelf));
        }
        finally { PlatformManager.Platform = 0; }
    }

    [Fact]
    public void A_controller_plugged_in_under_a_prompt_takes_it_over()
    {
        try
        {
            Walk(192);
            var m = CityGuide.Prompt;
            // Plugging a controller changes PlatformManager.Platform, which is why finally resets
            // it.
            InputSystemDriver.AddDevice("Xbox Wireless Controller");
            EngineHost.Step(3);
            Assert.Equal((false, true, true), (m.PCSwitchCanvas.activeSelf, m.XBoxSwitchCanvas.activeSelf, m.HoldPanelXBox.activeSelf));
        }
        finally { PlatformManager.Platform = 0; }
    }

    [Fact]
    public void The_bat_pops_up_toasts_queue_and_the_modal_message_closes_on_Interact()
    {
        Walk(200);
        Assert.Equal("The shed is locked. Bat has the key.", Bat);
        // Bat's notice stays about three seconds. At 3.1 s its panel is gone.
        EngineHost.Run(3.1f);
        Assert.False(Find<BatNotificationManager>().BatNotficationPanel.activeSelf);

        var toasts = Find<ConsumtionNotificationManager>();
        toasts.ShowNotifications("one");
        toasts.ShowNotifications("two");
        EngineHost.Step();
        // Toasts queue: only the first panel exists after one frame, and the second replaces it
        // after about two seconds.
        Assert.Equal(new[] { "one" }, Object.FindObjectsOfType<ConsumptionPanel>().Select(p => p.text.text));
        EngineHost.Run(2.1f);
        Assert.Equal(new[] { "two" }, Object.FindObjectsOfType<ConsumptionPanel>().Select(p => p.text.text));

        Walk(185);
        Tap("Marker/Interact");
        var modal = Find<NotificationManager>();
        Assert.Equal("Welcome to town! Bat the guide waits by the road.", modal.GetComponentInChildren<Text>().text);
        // While the modal message is open, Run reaches no handler.
        Assert.Equal(0, InputSystemDriver.Tap("Player/Run"));
        Tap("NotificationManager/Interact");
        EngineHost.Run(0.6f);
        Assert.Null(Find<NotificationManager>());
        // Once the message has closed (0.6 s after Interact), Run answers again.
        Assert.NotEqual(0, InputSystemDriver.Tap("Player/Run"));
    }

    [Fact]
    public void A_new_task_is_announced_and_listed_and_a_done_one_leaves_the_list()
    {
        Walk(192);
        InputSystemDriver.Press("Marker/Interact");
        // Holding for 1.2 s passes the one-second prompt hold. The release and the frames after it
        // let the new task be announced.
        EngineHost.Run(1.2f);
        InputSystemDriver.Release("Marker/Interact");
        EngineHost.Step(3);
        Assert.Equal("New task: Talk to Bat at the guide post", Bat);
        Assert.Equal(new[] { "Talk to Bat at the guide post" }, TaskRows);

        // Bat's first dialog completes that task and shows the next in the same frame: one row.
        Walk(210);
        Tap("Marker/Interact");
        // Two Dialog/Interact taps run through Bat's first dialog.
        Tap("Dialog/Interact");
        Tap("Dialog/Interact");
        var tasks = Find<TaskManager>();
        Assert.True(tasks.IsTaskDone("G01"));
        Assert.Equal(new[] { "Find Bat's feather" }, TaskRows);
    }

    [Fact]
    public void Bats_guide_stops_the_clock_runs_the_slides_and_moves_on_with_the_feather()
    {
        var clock = Find<DayAndNightCycle>();
        Walk(210);
        Tap("Marker/Interact");
        Assert.Equal("Hello! I'm Bat, the town's guide.", CityGuide.DialogPanel.GetComponentsInChildren<Text>()[1].text);
        Tap("Dialog/Interact");
        Tap("Dialog/Interact");
        var talk = CityGuide.Bat.GetComponentInChildren<DialogManager>(true);
        Assert.Equal(1, talk.CurrentQuestDialogNumber);
        // The reset timer is sampled, and two seconds later it must be unchanged: the day clock is
        // stopped during the guide.
        float left = clock.GetResetTimer();
        EngineHost.Run(2);
        Assert.Equal(left, clock.GetResetTimer());
        Assert.Equal("Walk with the stick, run with Run.", CityGuide.Slides.GetComponent<TutorialUpdater>().TutorialText.text);
        Assert.Equal(0, InputSystemDriver.Tap("Player/Run")); // the slides hold the player
        // Three Fire1 releases advance through the slides until they close.
        for (int i = 0; i < 3; i++) { Input.ReleaseButton("Fire1"); EngineHost.Step(2); }
        Assert.False(CityGuide.Slides.activeSelf);
        Assert.Equal("Find Bat's feather", CityGuide.Quest.text.text);
        Walk(224); // east of the feather the blocker stops a walk
        InputSystemDriver.Move("Player/Movement", new Vector2(1, 0));
        EngineHost.Run(1);
        InputSystemDriver.Move("Player/Movement", Vector2.zero);
        // The player pushes east for a second but stays between 225 and 225.5.
        Assert.InRange(Scenes.Player.transform.position.x, 225, 225.5f);

        Walk(222);
        EngineHost.Run(1);
        // Reaching the feather moves Bat's quest number to 2, updates the quest text, removes the
        // blocker and completes G02 in one go.
        Assert.Equal((2, "Bring the feather to Bat"), (talk.CurrentQuestDialogNumber, CityGuide.Quest.text.text));
        Assert.False(CityGuide.PathBlocker.activeSelf);
        Assert.True(Find<TaskManager>().IsTaskDone("G02"));
        var batIndicator = CityGuide.Bat.GetComponentInChildren<TutorialIndicatorNotifier>();
        Assert.NotNull(batIndicator);

        Walk(210);
        Tap("Marker/Interact");
        Tap("Dialog/Interact");
        Tap("Dialog/Interact");
        EngineHost.Run(2);
        // After the next dialog the timer has dropped by more than a second over two, so the clock
        // runs again.
        Assert.True(clock.GetResetTimer() < left - 1);
        // Bat moves to its roost at x 228, where the later quest steps find it.
        Assert.Equal(228, CityGuide.Bat.transform.position.x);
        EngineHost.Run(3);
        Assert.False(batIndicator.gameObject.activeSelf || CityGuide.Tip.activeSelf);
        Walk(200);
        Tap("Marker/Interact");
        Assert.True(CityGuide.ShedOpen.activeSelf);
    }

    [Fact]
    public void The_first_broken_stone_axe_points_to_the_hardware_shop_once_where_another_is_bought()
    {
        // With a total health of 1, a single use breaks the axe.
        Scenes.Items.Find(i => i.name == "Stone Axe").totalHealth = 1;
        var items = Scenes.Player.GetComponent<ItemManager>();
        items.items.Add(new LightItem { name = "Stone Axe", quantity = 1 });
        var tutorial = Find<HardwareShopTutorialManager>();
        items.UseItem("Stone Axe", "");
        EngineHost.Step(2);
        Assert.True(tutorial.HardwareShopTutorialIndicator.activeSelf && tutorial.GetComponent<Target>().enabled);
        Walk(tutorial.transform.position.x);
        Tap("Marker/Interact");
        InputSystemDriver.Move("BuySellTalkManager/Select", new Vector2(-1, 0)); // Talk to Buy
        Tap("BuySellTalkManager/Interact");
        InputSystemDriver.Move("BuyManager/Select", new Vector2(1, 0)); // one of the first row, the Stone Axe
        EngineHost.Step();
        InputSystemDriver.Move("BuyManager/Select", Vector2.zero);
        InputSystemDriver.Press("BuyManager/Buy");
        EngineHost.Run(1.1f);
        // After the purchase the player holds one new axe and 30 money.
        Assert.Equal((1, 30f), (items.GetItemQuantity("Stone Axe"), Scenes.Player.Money));
        // The indicator is hidden by hand, and a second broken axe must not bring it back: the
        // hint is shown only once.
        tutorial.HardwareShopTutorialIndicator.SetActive(false);
        items.UseItem("Stone Axe", "");
        Assert.False(tutorial.HardwareShopTutorialIndicator.activeSelf);
    }

    /// <summary>
    /// Found with inactive children included so the dialog manager is reachable even while hidden.
    /// </summary>
    static DialogManager Talk => CityGuide.Bat.GetComponentInChildren<DialogManager>(true);
    static GameObject BatIndicator => CityGuide.Bat.GetComponentInChildren<TutorialIndicatorNotifier>(true).gameObject;

    // Bat has its feather back (dialog 2 ended): its roost, its 30 s rest over.
    static void Feathered()
    {
        // Setting the quest number to 2 skips the feather hunt. The dialog played here is the one
        // that follows returning it.
        Talk.CurrentQuestDialogNumber = 2;
        Walk(210);
        Tap("Marker/Interact"); Tap("Dialog/Interact"); Tap("Dialog/Interact");
        // 31 seconds covers Bat's 30 s rest with a second to spare.
        EngineHost.Run(31);
    }

    [Fact]
    public void The_felled_tree_points_to_the_timber_pile_whose_fourth_log_sends_the_player_back_to_Bat()
    {
        Feathered();
        Assert.Equal(3, Talk.CurrentQuestDialogNumber);
        // The tutorial tree is created only once Bat has asked for logs.
        Assert.Null(Find<TreeTutorialManager>()); // the young tree comes with Bat's ask
        Walk(228);
        Tap("Marker/Interact"); Tap("Dialog/Interact"); Tap("Dialog/Interact");
        var marker = CityGuide.Bat.GetComponent<MarkerHandler>();
        // Bat's marker is turned off while the log task runs, so it cannot be talked to mid-task.
        Assert.False(marker.enabled);
        Scenes.Player.GetComponent<ItemManager>().items.Add(new LightItem { name = "Stone Axe", quantity = 1 });
        Walk(216);
        InputSystemDriver.Press("CraftingItem/Interact");
        // Holding 2.5 s fells the young tree, which drops four carryables at x 216.
        EngineHost.Run(2.5f);
        InputSystemDriver.Release("CraftingItem/Interact");
        var pile = Find<TimberStockPileManager>();
        var pileIndicator = pile.GetComponentInChildren<TutorialIndicatorNotifier>().gameObject;
        Assert.True(pileIndicator.activeSelf);
        Assert.Equal("Carry four logs to the timber pile", CityGuide.Quest.text.text);
        Assert.Equal(4, Object.FindObjectsOfType<CarryableItem>().Count(c => System.Math.Abs(c.transform.position.x - 216) < 0.1f));
        // Three logs leave the quest at 3. The fourth moves it to 4, re-enables Bat's marker,
        // hides the pile's indicator and shows Bat's.
        for (int i = 0; i < 3; i++) pile.AddTimber();
        Assert.Equal(3, Talk.CurrentQuestDialogNumber);
        pile.AddTimber();
        Assert.Equal((4, true, false, true), (Talk.CurrentQuestDialogNumber, marker.enabled, pileIndicator.activeSelf, BatIndicator.activeSelf));
    }

    [Fact]
    public void The_sawhorse_brings_Bat_over_saws_the_piles_logs_and_Bat_counts_five_flitches()
    {
        Feathered();
        var pile = Find<TimberStockPileManager>();
        // Two logs in the pile give the sawhorse something to saw.
        pile.AddTimber(); pile.AddTimber();
        Talk.CurrentQuestDialogNumber = 4;
        Walk(228);
        Tap("Marker/Interact"); Tap("Dialog/Interact");
        // Six seconds let Bat walk to the sawhorse at 207.5, where its quest number reaches 5.
        EngineHost.Run(6);
        Assert.Equal((5, 207.5f, true), (Talk.CurrentQuestDialogNumber, CityGuide.Bat.transform.position.x, BatIndicator.activeSelf));

        Walk(204.4f); // the drops fly to a player standing by them
        Tap("Marker/Interact");
        Assert.Equal(("Sawhorse", "Flitch"), (CityGuide.SawHorse.CraftingCanvasName.text, CityGuide.SawHorse.contentArea.GetComponentInChildren<Text>().text));
        Tap("Crafting/AddToCraft"); Tap("Crafting/Close");
        // Adding to the craft takes one of the pile's two logs.
        Assert.Equal(1, pile.TotalLogs);
        InputSystemDriver.Press("Crafting/Craft");
        EngineHost.Run(2);
        InputSystemDriver.Release("Crafting/Craft");
        Walk(207.5f);
        var items = Scenes.Player.GetComponent<ItemManager>();
        // Crafting for two seconds yields two flitches. Walking back to Bat moves the quest to 6.
        Assert.Equal((2, 6), (items.GetItemQuantity("Flitch"), Talk.CurrentQuestDialogNumber));
        items.AddItem(new LightItem { name = "Flitch" }, 3);
        // With five flitches the player walks off and back so Bat re-checks on entering, and the
        // quest reaches 7.
        Walk(212); Walk(207.5f);
        Assert.Equal(7, Talk.CurrentQuestDialogNumber);
        Tap("Marker/Interact"); Tap("Dialog/Interact"); Tap("Dialog/Interact");
        Assert.False(BatIndicator.activeSelf);
    }
}
