/*
 * Plays coffee shop shifts through customers, payment, ratings, results and the once-a-day rule.
 * It also covers Bat's first-shift tutorial, death during a shift, and the achievement check.
 * BuildCity fills the shared fields (player, collider, WorkManager, WorkResultManager), so every
 * test calls it before anything else. Trigger entries and exits are sent to objects with
 * SendMessage and the player's collider, which stands in for walking into them. Long Run calls
 * follow the shift clock: 40 s per shift and about 10 s of patience per customer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// Work shifts with customers (CustomerSpawner, Customer, WorkManager, WorkResultManager).
public class WorkShiftTests : EngineTest
{
    /// <summary>
    /// These fields are set only by BuildCity and stay null until it runs.
    /// </summary>
    PlayerController player;
    Collider2D playerCollider;
    WorkManager work;
    WorkResultManager results;

    // The city's coffee shop (CityWork), the player at x 0 with no money; its shifts are normal ones
    // (not Bat's first-shift tutorial) unless tutorial is set.
    CustomerSpawner BuildCity(bool tutorial = false)
    {
        // The tutorial needs the full MainCity build, which has Bat. Normal shifts need only the
        // city core with CityWork.
        EngineHost.Build(tutorial ? Scenes.MainCity : () => { Scenes.CityCore(); CityWork.Build(); });
        EngineHost.Step();
        player = Scenes.Player;
        player.Money = 0;
        playerCollider = player.GetComponent<Collider2D>();
        work = Find<WorkManager>();
        work.UnlockWorkPlace("Coffee Shop"); // the mayor's logs quest done (ShopsTests plays it)
        results = Find<WorkResultManager>();
        CustomerSpawner shop = Object.FindObjectsOfType<CustomerSpawner>().Single(s => s.WorkPlaceName == "Coffee Shop");
        // isFirstTime decides whether the shift is the tutorial or a normal one.
        shop.isFirstTime = tutorial;
        return shop;
    }

    // The first shift is Bat's tutorial: his dialog's end spawns a customer, serving it moves his
    // dialog on, and its end ends the shift.
    [Fact]
    public void The_first_coffee_shift_is_Bats_tutorial()
    {
        CustomerSpawner shop = BuildCity(tutorial: true);
        GameObject bat = shop.TutorialObject;
        DialogManager talk = bat.GetComponentInChildren<DialogManager>(true);
        shop.SendMessage("OnTriggerEnter2D", playerCollider);
        InputSystemDriver.Tap("WorkStarter/Interact");
        // In the tutorial, 5 s go by with Bat shown and no customer: the customer waits for Bat's
        // dialog.
        EngineHost.Run(5);
        Assert.True(bat.activeSelf);
        Assert.Empty(CustomersOf(shop));

        bat.SendMessage("OnTriggerEnter2D", playerCollider);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        Assert.Equal("I'll show you the coffee shop.", CityShops.DialogPage.text);
        // Two Dialog taps end Bat's first dialog. That spawns one tutorial customer and moves the
        // quest dialog to 1.
        InputSystemDriver.Tap("Dialog/Interact");
        InputSystemDriver.Tap("Dialog/Interact");
        Customer customer = Assert.Single(CustomersOf(shop));
        Assert.True(customer.isForTutorial);
        Assert.Equal(1, talk.CurrentQuestDialogNumber);

        // Served: Bat's next dialog and his marker come back; it never times out meanwhile.
        EngineHost.Run(20);
        customer.SendMessage("OnTriggerEnter2D", playerCollider);
        InputSystemDriver.Press("Customer/Interact");
        EngineHost.Run(1.1f);
        InputSystemDriver.Release("Customer/Interact");
        Assert.Equal(2, talk.CurrentQuestDialogNumber);
        Assert.True(bat.GetComponent<MarkerHandler>().enabled);
        // The player started at 0, so serving the tutorial customer paid 10.
        Assert.Equal(10, player.Money);

        // Exiting and re-entering Bat's trigger lets his marker take Interact again.
        bat.SendMessage("OnTriggerExit2D", playerCollider);
        bat.SendMessage("OnTriggerEnter2D", playerCollider);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        InputSystemDriver.Tap("Dialog/Interact");
        InputSystemDriver.Tap("Dialog/Interact");
        Assert.True(results.ResultPanel.activeSelf);
        Assert.Equal("1", results.CustomersServedText.text);
        Assert.False(bat.activeSelf);
        Assert.False(shop.isFirstTime);
    }

    /// <summary>
    /// The workplace is added by a second Build call on top of whatever scene already exists.
    /// </summary>
    static CustomerSpawner BuildWorkplace(string place, Vector3 at)
    {
        CustomerSpawner spawner = null;
        EngineHost.Build(() => spawner = CityWork.Workplace(place, at));
        EngineHost.Step();
        return spawner;
    }

    static string BatText => Find<BatNotificationManager>().NotificationText.text;

    static Customer[] CustomersOf(CustomerSpawner s) => s.GetComponentsInChildren<Customer>();
    /// <summary>
    /// Counts the stars that are shown, active ones only.
    /// </summary>
    static int ActiveCount(IEnumerable<GameObject> stars) => stars.Count(s => s.activeSelf);

    [Fact]
    public void A_shift_serves_customers_pays_with_tips_and_ends_on_time_until_nightfall()
    {
        CustomerSpawner shop = BuildCity();

        // Entering the shop's trigger shows the start panel, and Interact hides it and starts the
        // shift.
        shop.SendMessage("OnTriggerEnter2D", playerCollider);
        Assert.True(shop.WorkStarterPanel.activeSelf);
        InputSystemDriver.Tap("WorkStarter/Interact");
        Assert.False(shop.WorkStarterPanel.activeSelf);

        // The first customer walks from the door to the counter and orders coffee.
        EngineHost.Run(1);
        Customer first = Assert.Single(CustomersOf(shop));
        // One second in, the customer is on its way from the door to the counter at x 92.
        Assert.InRange(first.transform.position.x, 90.5f, 91.5f);
        EngineHost.Run(2);
        Assert.Equal(new Vector3(92, 0, 0), first.transform.position);
        CustomerOrderInfoManager order = shop.CustomerDepositCanvas.GetComponentInChildren<CustomerOrderInfoManager>();
        Assert.Same(Scenes.Items.Find(i => i.name == "Coffee").sprite, order.OrderImage.sprite);
        // 3 s into the 40 s shift, the clock reads 37 s left.
        Assert.Equal("00 : 37", shop.WorkTimeText.text);

        // Holding Interact for a second beside it hands over a coffee: price 10 plus a full tip at 5 stars.
        first.SendMessage("OnTriggerEnter2D", playerCollider);
        Assert.True(order.Fire1Key.activeSelf);
        InputSystemDriver.Press("Customer/Interact");
        EngineHost.Run(1.1f);
        InputSystemDriver.Release("Customer/Interact");
        first.SendMessage("OnTriggerExit2D", playerCollider);
        // 20 = the coffee's 10 plus a 10 tip at 5 stars, from 0.
        Assert.Equal(20, player.Money);
        // One Coffee remains after the hand-over. The failed serve in the next test keeps 2.
        Assert.Equal(1, player.GetComponent<ItemManager>().GetItemQuantity("Coffee"));
        Assert.Equal(5, ActiveCount(order.GetComponentInChildren<CustomerRating>().Ratings));
        Assert.Equal("Tip received: $10", Assert.Single(Shown()));

        // It goes home; the next two are not served and leave after 10 s, rating 1: (5 + 1 + 1) / 3
        // shows 2 stars when the 40 s are up.
        EngineHost.Run(3);
        // The served customer has been destroyed after going home.
        Assert.True(first == null);
        // 3 + 3 + 34 = 40 s, the shift's length, which opens the results.
        EngineHost.Run(34);
        Assert.True(results.ResultPanel.activeSelf);
        Assert.Equal("Coffee Shop", results.PlaceNameText.text);
        Assert.Equal("1", results.CustomersServedText.text);
        Assert.Equal("20", results.MoneyEarnedText.text);
        Assert.Equal(2, ActiveCount(results.Stars));
        // isShowingDialog stays true while the results are open. Close clears it.
        Assert.True(player.isShowingDialog);
        WorkingPlace placeState = work.GetWorkingPlace("Coffee Shop");
        Assert.Equal(1, placeState.TimesWorked);
        // canWorkAgain stays false until EnableWorking.
        Assert.False(placeState.canWorkAgain);
        EngineHost.Run(5);
        Assert.Empty(CustomersOf(shop));

        InputSystemDriver.Tap("WorkResultManager/Close");
        Assert.False(results.ResultPanel.activeSelf);
        Assert.False(player.isShowingDialog);

        // The same day the place refuses another shift; after nightfall it offers one again.
        shop.SendMessage("OnTriggerExit2D", playerCollider);
        shop.SendMessage("OnTriggerEnter2D", playerCollider);
        Assert.False(shop.WorkStarterPanel.activeSelf);
        Assert.Equal("You have already worked here today. Come back tomorrow.", BatText);
        // EnableWorking stands in for nightfall and reopens the place.
        work.EnableWorking();
        shop.SendMessage("OnTriggerExit2D", playerCollider);
        shop.SendMessage("OnTriggerEnter2D", playerCollider);
        InputSystemDriver.Tap("WorkStarter/Interact");
        // A customer appears right after the new shift starts.
        Assert.Single(CustomersOf(shop));
    }

    [Fact]
    public void A_customer_whose_patience_ran_out_takes_no_order_held_out_to_it()
    {
        CustomerSpawner shop = BuildCity();
        shop.SendMessage("OnTriggerEnter2D", playerCollider);
        InputSystemDriver.Tap("WorkStarter/Interact");
        EngineHost.Run(3);
        Customer first = Assert.Single(CustomersOf(shop));
        CustomerOrderInfoManager order = shop.CustomerDepositCanvas.GetComponentInChildren<CustomerOrderInfoManager>();
        first.SendMessage("OnTriggerEnter2D", playerCollider);
        while (order.CurrentRating > 0.05f) EngineHost.Step(); // half a second of its 10 left
        InputSystemDriver.Press("Customer/Interact");
        EngineHost.Run(1.1f);
        InputSystemDriver.Release("Customer/Interact");
        // The late hold gave nothing: no money, and both coffees still held.
        Assert.Equal(0, player.Money);
        Assert.Equal(2, player.GetComponent<ItemManager>().GetItemQuantity("Coffee"));
    }

    [Fact]
    public void Dying_ends_only_the_running_shift()
    {
        CustomerSpawner shop = BuildCity();
        // The Garage is a second unlocked workplace at x −10. No shift is started there.
        work.UnlockWorkPlace("Garage");
        BuildWorkplace("Garage", new Vector3(-10, 0, 0));
        PlayerDeathManager death = null;
        // The death manager is added in its own Build, with a hidden DeathCanvas.
        EngineHost.Build(() =>
        {
            death = player.gameObject.AddComponent<PlayerDeathManager>();
            death.DeathCanvas = Scenes.Obj("DeathCanvas", null, false);
        });
        shop.SendMessage("OnTriggerEnter2D", playerCollider);
        InputSystemDriver.Tap("WorkStarter/Interact");
        EngineHost.Run(3);

        // Killed mid-shift: the death animation's event, then Interact on the death screen.
        player.DamagePlayer(100);
        // HandleDeath is sent by hand, as the death animation's event would send it.
        player.SendMessage("HandleDeath");
        InputSystemDriver.Tap("PlayerDeathManager/Interact");
        EngineHost.Step();

        Assert.Empty(CustomersOf(shop));
        Assert.True(results.ResultPanel.activeSelf);
        Assert.Equal("Coffee Shop", Assert.Single(results.OldRatings).PlaceName);
        // Only the coffee shop's entry, second in workingPlace, counts a shift and is closed. The
        // other two stay open.
        Assert.Equal(new[] { 0, 1, 0 }, work.workingPlace.Select(p => p.TimesWorked));
        Assert.Equal(new[] { true, false, true }, work.workingPlace.Select(p => p.canWorkAgain));
    }

    [Fact]
    public void A_first_three_star_coffee_shift_unlocks_the_coffee_shops_first_try()
    {
        Steamworks.SteamUserStats.Achievements.Clear();
        BuildCity();
        // HandleWork is called directly with the coffee shop and 3, 4 and 30, without playing a
        // shift.
        Find<AchievementTracker>().HandleWork("Coffee Shop", 3, 4, 30);
        // The keys are sorted so the comparison does not depend on the order they were unlocked.
        var got = Steamworks.SteamUserStats.Achievements.Keys.OrderBy(k => k);
        Assert.Equal(new[] { "BROCULA_COFFEE_SHOP_01", "BROCULA_COFFEE_SHOP_FIRST_TRY" }, got);
    }
}
