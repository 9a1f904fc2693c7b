using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// The library, box and egg-carton payouts, entering and leaving buildings (and the quest
// arrows inside), NPC routines and arrival pop-ups: the city's CityLife part.
public class TownTests : EngineTest
{
    PlayerController player;
    DayAndNightCycle clock;

    void Build(float secondsToDayEnd = 120, bool shops = false)
    {
        EngineHost.Build(() => { Scenes.CityCore(); if (shops) CityShops.Build(); CityLife.Build(); });
        player = Scenes.Player;
        clock = Find<DayAndNightCycle>();
        clock.secondsToDayEnd = secondsToDayEnd;
        EngineHost.Step(2);
    }

    // The player steps there; the physics host sends the trigger contacts.
    void Walk(float x, float y)
    {
        player.transform.position = new Vector3(x, y, 0);
        EngineHost.Run(0.3f);
    }

    [Fact]
    public void LibraryTakesTheBooksPaysOpensTheBasementAndGivesTheBookOfSeals()
    {
        Build();
        var bag = player.GetComponent<ItemManager>();
        Walk(412, 0); Walk(414, 0); // the permit and two old books lie on the street
        Walk(422, 100);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        Assert.Equal("2 / 2", Find<UpgradeItemDescPanelManager>().ItemQuantity.text);
        InputSystemDriver.Tap("BookDeposit/Interact");
        Assert.False(bag.hasItem("Old Book"));
        var door = Find<BasementDoorManager>();
        Assert.False(door.isOpen);

        EngineHost.Run(25); // the librarian comes to her desk, and the library pays
        Assert.Equal(50 + 120, player.Money);
        Assert.True(door.isOpen);
        Assert.False(door.GetComponent<BoxCollider2D>().enabled);

        Walk(412, 100);
        InputSystemDriver.Press("BookPickupManager/Interact");
        EngineHost.Run(1.1f);
        InputSystemDriver.Release("BookPickupManager/Interact");
        EngineHost.Run(0.5f);
        Assert.Equal(1, bag.GetItemQuantity("Book of Seals"));
        Assert.False(Find<BookPickUpManager>().hasBook);
    }

    [Fact]
    public void TheGlassCaseHoldEndsWhenThePlayerWalksAwayHoldingIt()
    {
        Build();
        var glass = Find<BookPickUpManager>();
        Walk(412, 100);
        InputSystemDriver.Press("BookPickupManager/Interact");
        EngineHost.Run(0.4f);
        Walk(410, 100); // away and back, the key still down
        Walk(412, 100);
        EngineHost.Run(1.5f);
        Assert.True(glass.hasBook);
        Assert.Equal(0, glass.ButtonFillImage.fillAmount);
        InputSystemDriver.Release("BookPickupManager/Interact");
        Assert.Equal(0, player.GetComponent<ItemManager>().GetItemQuantity("Book of Seals"));
    }

    [Fact]
    public void LibraryDeskNeedsThePermitAndTakesNothingUntilTheWholeRequestIsThere()
    {
        Build();
        var bag = player.GetComponent<ItemManager>();
        var canvas = Find<BookDepositTracker>().booksDepositHandler.BookDepositCanvas;
        Walk(422, 100);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        Assert.False(canvas.activeSelf);
        Assert.Equal("You need a Book Seller's Permit to deliver books here.", Find<BatNotificationManager>().NotificationText.text);

        Walk(412, 0); Walk(414, 0); Walk(422, 100);
        bag.RemoveItems("Old Book", 1); // one of the two asked for
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        Assert.True(canvas.activeSelf);
        InputSystemDriver.Tap("BookDeposit/Interact");
        Assert.Equal(1, bag.GetItemQuantity("Old Book"));
        InputSystemDriver.Tap("BookDeposit/Close");
        Assert.False(canvas.activeSelf);
        Assert.True(InputSystemDriver.Tap("Player/Inventory") > 0); // the player moves again
    }

    [Fact]
    public void FarmerLeavingAtNightPaysForTheCrateAndTheEggCartonsOnce()
    {
        Build(30);
        int earned = Find<AchievementTracker>().TotalMoneyEarned;
        var eggs = Find<EggCartonStockPileCollection>();
        eggs.AddEggCarton(); eggs.AddEggCarton(); // thrown onto the piles
        CityLife.CratePile.AddBox(1, 200);
        EngineHost.Run(45); // night falls at 30 s; the farmer walks home
        Assert.Equal(50 + 200 + 2 * 500, player.Money);
        Assert.Equal(1200, Find<AchievementTracker>().TotalMoneyEarned - earned);
        Assert.False(CityLife.CratePile.hasBox);
        Assert.Equal((0, 2), (eggs.TotalEggCartons, eggs.AlreadySubmitted));
        Assert.Equal("You earned $1000 for the egg cartons.", Find<BatNotificationManager>().NotificationText.text);
    }

    // The farmer's prompt (on once the mayor's quest is done) opens his first order: his crate pile alone
    // is offered; the box lying by it, thrown onto it, lands there and is paid for when he leaves at night;
    // then he has a line of his own for it.
    [Fact]
    public void FarmersFirstOrderOffersHisCratePileAndPaysForABoxThrownOntoIt()
    {
        Build(30, shops: true); // the dialog box he talks through
        var boxes = Find<BoxStockPileCollection>();
        boxes.boxStockPileManagers.Add(Scenes.Add<BoxStockPileManager>("OtherPile")); // a box slot elsewhere
        CityLife.Farmer.GetComponent<MarkerHandler>().enabled = true; // the mayor's quest done (DialogTests plays it)
        EngineHost.Run(8); // he is at his field
        Walk(444.3f, 0);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        InputSystemDriver.Tap("Dialog/Interact"); InputSystemDriver.Tap("Dialog/Interact");
        EngineHost.Step(2);
        Assert.Equal((1, true, false), (boxes.TotalAvailable, CityLife.CratePile.gameObject.activeSelf, boxes.boxStockPileManagers[1].gameObject.activeSelf));

        Walk(443, 0);
        InputSystemDriver.Tap("CarryableItem/Carry");
        EngineHost.Run(0.6f);
        InputSystemDriver.Move("Player/Movement", new Vector2(1, 0)); EngineHost.Step(); InputSystemDriver.Move("Player/Movement", Vector2.zero);
        InputSystemDriver.Tap("CarryableItem/Carry");
        EngineHost.Run(1.5f);
        Assert.True(CityLife.CratePile.hasBox);
        EngineHost.Run(30); // night: he walks home
        Assert.Equal((70f, false), (player.Money, CityLife.CratePile.hasBox));
        Walk(458, 0);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        Assert.Equal("Thanks for the crate! Bring me more boxes; I pay for each one at night.", CityShops.DialogPage.text);
    }

    // The witch's greeting moves her on to her next line; leaving her runs WITCH_RESET_DIALOGUE: back to it.
    [Fact]
    public void LeavingTheWitchResetsHerDialog()
    {
        Build();
        Walk(462, 0);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        InputSystemDriver.Tap("Dialog/Interact");
        EngineHost.Step(2);
        var witch = Find<ResetWItchDialogue>().GetComponent<NPCHandler>().dialogManager;
        Assert.Equal(1, witch.CurrentQuestDialogNumber);
        Walk(466, 0);
        Assert.Equal(0, witch.CurrentQuestDialogNumber);
    }

    [Fact]
    public void LibraryDoorTakesThePlayerInAndOutAndHidesTheQuestArrowsInside()
    {
        Build();
        var arrow = Scenes.Add<Target>("QuestArrow");
        var offArrow = Scenes.Add<Target>("OtherArrow");
        offArrow.enabled = false;
        Find<QuestTracker>().arrowTargets.AddRange(new[] { new TargetObjects { target = arrow }, new TargetObjects { target = offArrow } });

        Walk(418, 0);
        Assert.Equal("Enter Library", Scenes.Transition.Text.text);
        InputSystemDriver.Tap("Exit/Interact");
        EngineHost.Run(1.5f);
        Assert.Equal(new Vector3(418, 100, 0), player.transform.position);
        Assert.False(arrow.enabled);
        Assert.Equal("Exit Library", Scenes.Transition.Text.text);

        InputSystemDriver.Tap("Exit/Interact");
        EngineHost.Run(1.5f);
        Assert.Equal(new Vector3(420, 0, 0), player.transform.position);
        Assert.False(Scenes.Transition.Image.activeSelf);
        Assert.True(arrow.enabled);
        Assert.False(offArrow.enabled); // arrows come back as they were
    }

    [Fact]
    public void NpcsWalkToWorkAndHomeAndTheArrivalPopUpShowsOnceADay()
    {
        Build(30);
        var notifier = Find<NPCNotifier>();
        EngineHost.Run(7);
        Assert.Equal(new Vector3(445, 0, 0), CityLife.Farmer.transform.position);
        Assert.Equal("Farmer", notifier.image.sprite.name);
        Assert.True(notifier.NotificationBackground.activeSelf);
        CityLife.Farmer.HandleResetDestination(true); // sent to work again the same day
        EngineHost.Run(3);
        Assert.True(CityLife.Farmer.isAtDayLocation);
        Assert.False(notifier.NotificationBackground.activeSelf);
        EngineHost.Run(15);
        Assert.Equal(new Vector3(422, 101, 0), CityLife.Librarian.transform.position); // through the library door
        Assert.False(notifier.NotificationBackground.activeSelf); // not known yet

        EngineHost.Run(30); // night
        Assert.Equal(new Vector3(458, 0, 0), CityLife.Farmer.transform.position);
        Assert.Equal(new Vector3(450, 0, 0), CityLife.Librarian.transform.position);
        Assert.True(CityLife.Librarian.isAtNightLocation);
        while (!CityLife.Farmer.isAtDayLocation) EngineHost.Step(); // the next morning
        Assert.Equal(1, clock.NumberOfDays);
        Assert.Equal("Farmer", notifier.image.sprite.name);
        Assert.True(notifier.NotificationBackground.activeSelf);
    }

    // One whose night route ends past the first place of his day (the farmer sleeps in his barn) stays asleep there
    // when the stuck check comes round (10 s after the start, then every 200 s).
    [Fact]
    public void NpcAsleepAtTheEndOfHisNightRouteStaysThereThroughTheStuckCheck()
    {
        Build();
        var barn = Scenes.Obj("Barn").transform;
        barn.position = new Vector3(460, 0, 0);
        CityLife.Farmer.multipleNightDestinations[1] = barn;
        EngineHost.Run(215); // night from 120 s to 240 s
        Assert.True(CityLife.Farmer.isAtNightLocation);
        Assert.Equal(new Vector3(460, 0, 0), CityLife.Farmer.transform.position);
    }

    [Fact]
    public void EggCartonTotalOfFiveReachesTheSecondBandAndSixCartonsStartTheBatchQuest()
    {
        Build();
        var farmer = CityLife.Farmer;
        var pile = Find<EggCartonStockPileCollection>();
        var dialog = farmer.GetComponent<NPCHandler>().dialogManager;
        var tasks = Find<TaskManager>();
        tasks.singleTasks.AddRange(new[] { "056", "057" }.Select(id => new SingleTask { id = id }));
        void Leave(int cartons)
        {
            for (int i = 0; i < cartons; i++) pile.AddEggCarton(); // thrown in
            farmer.HasLeftDayLocation = true;
            EngineHost.Run(1.1f);
            farmer.HasLeftDayLocation = false;
            EngineHost.Run(1.1f);
        }
        Leave(2);
        Assert.Equal(2, dialog.CurrentQuestDialogNumber);
        Leave(3);
        Assert.Equal(5, pile.AlreadySubmitted);
        Assert.True(tasks.IsTaskDone("057"));
        Assert.Equal(3, dialog.CurrentQuestDialogNumber);
        Leave(1);
        Assert.Equal(6, dialog.CurrentQuestDialogNumber); // SUBMITTED_FIRST_BATCH
    }
}
