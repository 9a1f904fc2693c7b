/*
 * Drives the city's gathering props (trees, rocks, extractors, the dumpster, stockpiles, the study
 * table, the pillar and altar upgrades) through simulated input and asserts on what the player and
 * scene end up with. Build must run first in each test. It builds the core city plus the gathering
 * part, fills `bag` with the player's inventory and places the player. Each test then presses
 * actions through InputSystemDriver and advances EngineHost either by frames (Step) or by seconds
 * (Run). Nothing is shared between tests except what Build sets up again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// The street's gathering part, built as the city builds it: harvesting, extractors,
// stockpiles, the study table, upgrades and the castle/church stages.
public class GatherTests : EngineTest
{
    /// <summary>
    /// The player's inventory. It is null until Build has run, and every quantity assertion reads
    /// it.
    /// </summary>
    ItemManager bag;

    // The city's core and this part, the player standing at x with some more items.
    void Build(float x, params LightItem[] items)
    {
        // Set before the scene is built so components that read the current prefs at startup
        // already see it.
        SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs { LoadFromSave = 1 };
        EngineHost.Build(() => { Scenes.CityCore(); CityGather.Build(); });
        bag = Scenes.Player.GetComponent<ItemManager>();
        // Added on top of what the core city gives the player. The upgrade tests show that start
        // includes three apples ("3 / 1", then 2 after one is spent).
        bag.items.AddRange(items);
        // Walking after the extras are in place means the prop the player stands at sees the full
        // inventory when the trigger fires.
        WalkTo(x);
    }

    static void WalkTo(float x)
    {
        // Teleports rather than walks. The three frames that follow let the physics deliver
        // trigger enter/stay before the next input.
        Scenes.Player.transform.position = new Vector3(x, 0, 0);
        EngineHost.Step(3);
    }

    /// <summary>
    /// A held action: press, let the given seconds pass, then release. Holds shorter than a prop's
    /// required time leave it unfinished.
    /// </summary>
    static void Hold(string action, float seconds)
    {
        InputSystemDriver.Press(action);
        EngineHost.Run(seconds);
        InputSystemDriver.Release(action);
    }

    /// <summary>
    /// Used both for walking and for menu selection actions such as StudyTable/Select. The stick is
    /// held for five frames and then centred so one call moves exactly one step.
    /// </summary>
    static void Step(Vector2 stick, string action = "Player/Movement")
    {
        InputSystemDriver.Move(action, stick);
        EngineHost.Step(5);
        InputSystemDriver.Move(action, Vector2.zero);
    }

    static string Bat => Find<BatNotificationManager>().NotificationText.text;

    [Fact]
    public void A_tree_chopped_with_the_axe_drops_a_log_and_a_gem_and_grows_back()
    {
        Build(244, new LightItem { name = "Stone Axe", quantity = 1 });
        // Six seconds of holding is enough to fell the tree. The extra second lets the drops and
        // points settle.
        Hold("CraftingItem/Interact", 6);
        EngineHost.Run(1);
        // The axe loses durability on the chop; after this one its health reads 7.
        Assert.Equal(7, bag.items.Find(i => i.name == "Stone Axe").currentHealth);
        Assert.False(CityGather.Tree.child.activeSelf);
        Assert.Single(Object.FindObjectsOfType<CarryableItem>(), c => c.ItemName == "Log");
        Assert.Equal(1, Find<PointsPanelManager>().GreenPoints);
        // Ten more seconds brings the tree back, and it regrows with a health of 3.
        EngineHost.Run(10);
        Assert.True(CityGather.Tree.child.activeSelf);
        Assert.Equal(3, CityGather.Tree.GetChildHealth());
    }

    [Fact]
    public void Without_its_tool_the_rock_only_says_what_it_needs()
    {
        Build(252);
        InputSystemDriver.Tap("CraftingItem/Interact");
        EngineHost.Run(1);
        Assert.Contains("You need Pick Axe.", Shown());
        // The rock keeps its health of 2, so a tap without the tool does no damage.
        Assert.Equal(2, CityGather.Rock.GetChildHealth());
    }

    // Where the tree's and the rock's triggers overlap, only the one entered last answers the key.
    [Fact]
    public void Of_two_overlapping_props_only_the_last_entered_answers()
    {
        Build(243);
        // Moving the rock to 246 makes its trigger overlap the tree's around x 245.
        CityGather.Rock.transform.position = new Vector3(246, 0, 0);
        WalkTo(245); // into the rock's trigger too
        CityGather.Tree.child.SendMessage("OnTriggerStay2D", Scenes.Player.GetComponent<Collider2D>()); // as the engine does while the player stands in it
        Hold("CraftingItem/Interact", 2);
        EngineHost.Run(1);
        Assert.DoesNotContain("You need Stone Axe.", Shown());
        Assert.Contains("You need Pick Axe.", Shown());
    }

    /// <summary>
    /// Holding for 1.5 s yields exactly one apple. The four seconds run after release show no
    /// further apple arrives once the key is up.
    /// </summary>
    [Fact]
    public void A_hold_extractor_released_in_its_first_seconds_gives_no_more()
    {
        Build(276);
        CityGather.Crate.isHold = true; // a crate emptied by holding: an apple a second
        int before = bag.GetItemQuantity("Apple");
        Hold("ItemExtractor/Interact", 1.5f);
        EngineHost.Run(4);
        Assert.Equal(before + 1, bag.GetItemQuantity("Apple"));
    }

    [Fact]
    public void The_dumpster_gives_an_item_once_a_day()
    {
        Build(284);
        // Each search taps, waits for it to finish, then walks off and back so the dumpster's
        // trigger is entered afresh before the next try.
        int Search()
        {
            InputSystemDriver.Tap("Marker/Interact");
            EngineHost.Run(2.5f);
            WalkTo(282);
            WalkTo(284);
            return bag.GetItemQuantity("Old Manual");
        }
        Assert.Equal(1, Search());
        // A second search on the same day leaves the count at 1.
        Assert.Equal(1, Search());
        // 240 seconds carries the clock past one day; the next assertion checks NumberOfDays is 1
        // before the third search.
        EngineHost.Run(240);
        Assert.Equal(1, Find<DayAndNightCycle>().NumberOfDays);
        Assert.Equal(2, Search());
    }

    [Fact]
    public void A_carton_carried_and_thrown_onto_the_pile_is_stored()
    {
        Build(267);
        // The first tap picks the carton up. The left step carries it over the pile, and the
        // second tap throws it.
        InputSystemDriver.Tap("CarryableItem/Carry");
        EngineHost.Run(0.6f);
        Step(new Vector2(-1, 0));
        InputSystemDriver.Tap("CarryableItem/Carry");
        EngineHost.Run(1.5f);
        var pile = Find<EggCartonStockPileCollection>();
        Assert.Equal(1, pile.TotalEggCartons);
        // The sprite index follows the stored count: one carton shows sprite 1.
        Assert.Same(pile.EggCartonSprites[1], pile.GetComponent<SpriteRenderer>().sprite);
        Assert.Contains("Egg Carton stored.", Shown());
        Assert.DoesNotContain(Object.FindObjectsOfType<CarryableItem>(), c => c.ItemName == "Egg Carton");
    }

    [Fact]
    public void Stones_taken_from_the_pile_leave_its_items()
    {
        Build(0);
        var pile = Find<StoneStockPileManager>();
        for (int i = 0; i < 3; i++) pile.AddStone();
        // Taking 2 of 3 stones leaves 1, and both the pile's own ItemManager and its sprite (index
        // 1) must reflect that.
        pile.UseStone(2, true);
        pile.ShowUpdatedSprite();
        Assert.Equal(1, pile.GetComponent<ItemManager>().GetItemQuantity("Stone"));
        Assert.Same(pile.StoneSprites[1], pile.GetComponent<SpriteRenderer>().sprite);
    }

    // Piles whose items hold logs and stones when the scene starts count those, so the cap of five stands.
    [Fact]
    public void Piles_starting_with_items_count_them()
    {
        EngineHost.Build(() =>
        {
            Scenes.CityCore(); CityGather.Build();
            // The items are added inside the build callback, before the first Step, so the piles
            // count them when they start up.
            Find<TimberStockPileManager>().GetComponent<ItemManager>().items.Add(new LightItem { name = "Log", quantity = 4 });
            Find<StoneStockPileManager>().GetComponent<ItemManager>().items.Add(new LightItem { name = "Stone", quantity = 5 });
            Find<EggCartonStockPileCollection>().GetComponent<ItemManager>().items.Add(new LightItem { name = "Egg Carton", quantity = 4 });
        });
        EngineHost.Step();
        var timber = Find<TimberStockPileManager>();
        // With 4 logs the first AddTimber succeeds (5) and the second is refused at the cap of
        // five.
        Assert.Equal((true, false), (timber.AddTimber(), timber.AddTimber()));
        Assert.Equal(5, timber.GetComponent<ItemManager>().GetItemQuantity("Log"));
        Assert.False(Find<StoneStockPileManager>().AddStone());
        // The carton pile already refuses a new carton with four in it.
        Assert.False(Find<EggCartonStockPileCollection>().AddEggCarton());
    }

    [Fact]
    public void Researching_a_manual_unlocks_its_items_and_drops_blue_gems()
    {
        Build(288, new LightItem { name = "Old Manual", quantity = 1 });
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Run(0.5f);
        // Two steps right move the selection from Apple past Axe to Old Manual, the third entry.
        for (int i = 0; i < 2; i++) { Step(new Vector2(1, 0), "StudyTable/Select"); EngineHost.Run(0.5f); } // Apple, Axe, Old Manual
        Assert.Equal("Old Manual", CityGather.StudyTable.ItemNameText.text);
        // A short hold on Interact starts research. The 31 s Research hold then runs it to
        // completion.
        Hold("StudyTable/Interact", 0.5f);
        Hold("StudyTable/Research", 31);
        EngineHost.Run(1);
        Assert.False(bag.hasItem("Old Manual"));
        Assert.All(new[] { "Old Manual", "Stone Axe", "Pick Axe" }, n => Assert.True(Scenes.Items.Find(i => i.name == n).hasBeenResearched));
        // One blue gem per researched entry appears here as 2 for the manual. The stamina range
        // shows research costs stamina without emptying it.
        Assert.Equal(2, Find<PointsPanelManager>().BluePoints);
        Assert.InRange(Scenes.Player.Stamina, 130, 150);
    }

    [Fact]
    public void Researching_an_apple_drops_its_blue_gem()
    {
        Build(288);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Run(0.5f);
        // With no selection step, the first entry (Apple) is researched, giving one blue gem.
        Hold("StudyTable/Interact", 0.5f);
        Hold("StudyTable/Research", 31);
        EngineHost.Run(1);
        Assert.Equal(1, Find<PointsPanelManager>().BluePoints);
    }

    [Fact]
    public void Picked_berries_switch_the_bushs_prompt_off_and_its_key()
    {
        Build(280);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Run(1);
        Assert.False(CityGather.Bush.BerryHandler.activeSelf);
        // Tap returns how many handlers answered. After picking, the bush's key reaches none.
        Assert.Equal(0, InputSystemDriver.Tap("Marker/Interact"));
    }

    [Fact]
    public void The_pick_axe_breaks_the_rock_into_a_stone_each_time_it_is_back()
    {
        Build(252, new LightItem { name = "Pick Axe", quantity = 1 });
        // Console output is captured for the whole loop and restored in finally, so a failing
        // assertion cannot leave the process writing into the buffer.
        var log = new System.IO.StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(log);
        try
        {
            for (int i = 0; i < 5; i++)
            {
                EngineHost.Step(1); // the taps fall at another moment of the rock's own tick each time
                // Two hits a second apart break the rock. The 10 s that follow let it come back
                // before the next round, so five rounds should leave five stones.
                for (int hit = 0; hit < 2; hit++) { InputSystemDriver.Tap("CraftingItem/Interact"); EngineHost.Run(1); }
                EngineHost.Run(10);
            }
        }
        finally { System.Console.SetOut(console); }
        Assert.Equal(5, Object.FindObjectsOfType<CarryableItem>().Count(c => c.ItemName == "Stone"));
        Assert.DoesNotContain("Coroutine couldn't be started", log.ToString()); // the broken rock's routines stop with it
    }

    [Fact]
    public void Holding_upgrade_at_the_pillar_spends_an_apple_and_raises_the_castle()
    {
        Build(292);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Run(0.3f);
        // The panel shows owned / needed: three apples held, one needed.
        Assert.Equal("3 / 1", Find<UpgradeItemDescPanelManager>().ItemQuantity.text);
        // A hold just over a second completes the upgrade. The pillar's sprite, the castle's stage
        // and Bat's NPC all change with it.
        Hold("Upgrade/UpgradeItem", 1.1f);
        Assert.Equal(2, bag.GetItemQuantity("Apple"));
        Assert.Equal(1, CityGather.Pillar.UpgradeLevel);
        Assert.Same(CityGather.Pillar.upgradeItems[0].upgradeSprite, CityGather.Pillar.GetComponentInParent<SpriteRenderer>().sprite);
        Assert.Equal(1, CityGather.Castle.CastleSelectedState);
        Assert.True(CityGather.Castle.BatNPC[0].activeSelf);
        Assert.Equal("The castle is upgraded to stage 1!", Bat);

        // Bat a step up from the pillar picks his line as the player walks up to him: now his success line.
        Scenes.Player.transform.position = new Vector3(292, 2.5f, 0);
        EngineHost.Step(3);
        Assert.Equal(1, Find<PillarUpgradeBatDialogSelector>().dialogManager.CurrentQuestDialogNumber);
        // Jumping straight to level 2 shows the selector still picks the success line above level
        // 1.
        CityGather.Pillar.UpgradeLevel = 2; // and at the next levels
        // Stepping down and back up makes the player re-enter Bat's trigger, which is when the
        // line is chosen.
        Scenes.Player.transform.position = new Vector3(292, 0, 0); EngineHost.Step();
        Scenes.Player.transform.position = new Vector3(292, 2.5f, 0); EngineHost.Step(3);
        Assert.Equal(1, Find<PillarUpgradeBatDialogSelector>().dialogManager.CurrentQuestDialogNumber);
    }

    [Fact]
    public void The_altar_waits_for_the_castle_at_its_last_level()
    {
        Build(298);
        // The altar is at level 3 while the castle is not at its last level, so the hold must
        // spend nothing and close the upgrade canvas.
        CityGather.Altar.UpgradeLevel = 3;
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Run(0.3f);
        Hold("Upgrade/UpgradeItem", 1.1f);
        Assert.Equal("The altar can be upgraded once the castle is fully upgraded.", Bat);
        Assert.Equal((3, 3), (bag.GetItemQuantity("Apple"), CityGather.Altar.UpgradeLevel));
        Assert.False(CityGather.UpgradeCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void The_max_level_notice_shows_on_every_visit()
    {
        Build(0);
        CityGather.Pillar.UpgradeLevel = 3;
        for (int visit = 0; visit < 2; visit++)
        {
            // Clearing the text each visit means the second visit's assertion cannot pass on the
            // first visit's leftover message.
            Find<BatNotificationManager>().NotificationText.text = "";
            WalkTo(292);
            InputSystemDriver.Tap("Marker/Interact");
            EngineHost.Step(2);
            Assert.Equal("Maximum upgrade level reached.", Bat);
            WalkTo(0);
        }
    }

    [Fact]
    public void An_altar_level_raises_the_church_and_names_the_altars_own_pillar()
    {
        Build(298);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Run(0.3f);
        Hold("Upgrade/UpgradeItem", 1.1f);
        EngineHost.Step(2);
        // The church's state moves to 1 while Bat's message names stage 2, and only one line, for
        // the altar's pillar, is shown.
        Assert.Equal((1, 1), (CityGather.Altar.UpgradeLevel, CityGather.Church.CastleSelectedState));
        Assert.Equal("The church is upgraded to stage 2!", Bat);
        Assert.Equal(new[] { "Pillar 2 upgraded." }, Shown());
    }
}
