// A part of the main city: the coop, a workplace with its shift whose first is Bat's tutorial, the food stall, the church with its gift table and sermon, the bus stop.
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

public static class CityWork
{
    public const float BusStopX = 72, CoopX = 80, CoffeeShopX = 90, FoodStallX = 100, GiftTableX = 106, ChurchX = 110, PulpitX = 114, BelieversX = 118;

    public static void Build()
    {
        foreach (string name in new[] { "Coffee", "Cake", "Brocula" })
        {
            AddItem(new Item { name = name, sprite = new Sprite(), SpaceRequired = 1 });
            Player.GetComponent<ItemManager>().items.Add(new LightItem { name = name, quantity = 2 });
        }
        Coop(new Vector3(CoopX, 0, 0));
        // The Mayor's quests unlock the garage, then the coffee shop and the restaurant (CityShops' mayor).
        var work = Object.FindObjectOfType<WorkManager>();
        foreach (string place in new[] { "Garage", "Coffee Shop", "Restaurant" }) work.workingPlace.Add(new WorkingPlace { Name = place });
        WorkResults();
        BatTutorial(Workplace("Coffee Shop", new Vector3(CoffeeShopX, 0, 0)));
        FoodStall(new Vector3(FoodStallX, 0, 0));
        Church();
        BusStop(new Vector3(BusStopX, 0, 0));
    }

    static BoxCollider2D Trigger(GameObject go, float size = 2)
    {
        var c = go.AddComponent<BoxCollider2D>();
        c.isTrigger = true; c.size = new Vector2(size, size);
        return c;
    }
    // A place's prompt: in its trigger, a tap on Marker/Interact enables what it opens.
    static MarkerHandler Marker(GameObject go, GameObject opens)
    {
        Trigger(go);
        var marker = go.AddComponent<MarkerHandler>();
        marker.GameObjectToBeEnabled = opens;
        return marker;
    }
    static GameObject At(GameObject go, float x, float y = 0) { go.transform.position = new Vector3(x, y, 0); return go; }

    // The coop; its spawner lets two chickens out, each lays an egg a minute.
    public static EggSpawner Coop(Vector3 at)
    {
        var chicken = Prefab("Chicken");
        chicken.AddComponent<SpriteRenderer>();
        chicken.AddComponent<Animator>();
        chicken.AddComponent<CarryableItem>();
        var hen = chicken.AddComponent<ChickenManager>();
        hen.TimeToLayEggs = 60; hen.Speed = 1; hen.HeartObject = Obj("Heart", chicken, false);
        var coop = At(Obj("Coop"), at.x, at.y).AddComponent<EggSpawner>();
        coop.ChickenPrefab = chicken;
        var spawner = Add<ChickenSpawner>("ChickenSpawner", coop.gameObject, false);
        spawner.NumChicken = 2; spawner.eggSpawner = coop;
        spawner.gameObject.SetActive(true);
        return coop;
    }

    // The result screen the save also reads (CityCore's), on the HUD.
    static void WorkResults()
    {
        var results = Object.FindObjectOfType<WorkResultManager>();
        results.ResultPanel = Obj("WorkResultPanel", Hud, false);
        results.PlaceNameText = Txt("PlaceName", results.ResultPanel);
        results.CustomersServedText = Txt("CustomersServed", results.ResultPanel);
        results.MoneyEarnedText = Txt("MoneyEarned", results.ResultPanel);
        results.Stars = Enumerable.Range(0, 5).Select(i => Obj("Star" + i, results.ResultPanel, false)).ToArray();
    }

    // A workplace's door and counter: WorkStarter/Interact in its trigger starts a 40 s shift; one
    // customer spot 2 units right of the door orders coffee for 10; hold Customer/Interact beside it.
    public static CustomerSpawner Workplace(string place, Vector3 at)
    {
        var ratings = Prefab("Ratings").AddComponent<CustomerRating>();
        ratings.Ratings = Enumerable.Range(0, 5).Select(i => Obj("Star" + i, ratings.gameObject, false)).ToArray();
        var order = Prefab("OrderInfo").AddComponent<CustomerOrderInfoManager>();
        order.OrderImage = Img("Icon", order.gameObject);
        order.slider = Add<Slider>("Patience", order.gameObject);
        order.DepositSlider = Add<Slider>("Deposit", order.gameObject);
        order.Fire1Key = Obj("Fire1Key", order.gameObject, false);
        order.RatingsPanelPrefab = ratings.gameObject;

        var customerGo = Prefab("Customer");
        customerGo.AddComponent<AudioSource>();
        Trigger(customerGo, 1);
        var customer = customerGo.AddComponent<Customer>();
        customerGo.AddComponent<BatTutorialIndicatorManager>().TutorialIndicator = Obj("TutorialIndicator", customerGo, false);
        customer.CanHaveTips = true;
        customer.TimeToResetDestination = 10;
        customer.CustomerOrderInfoPanelPrefab = order.gameObject;
        var walker = customerGo.AddComponent<CharacterController>();
        walker.animator = customerGo.AddComponent<Animator>();
        walker.aIDestinationSetter = customerGo.AddComponent<AIDestinationSetter>();
        (walker.aIPath = customerGo.AddComponent<AIPath>()).endReachedDistance = 0.01f; // a walker's path ends on its spot

        var spawner = At(Obj(place), at.x, at.y).AddComponent<CustomerSpawner>();
        Trigger(spawner.gameObject);
        spawner.WorkPlaceName = place;
        spawner.TotalWorkTimeInSeconds = 40;
        spawner.MinTimeBetweenCustomers = spawner.MaxTimeBetweenCustomers = 3;
        spawner.CustomerPrefabs = new[] { customerGo };
        spawner.SpawnPoint = Obj("Door", spawner.gameObject).transform;
        spawner.CustomerLocations = new[] { Obj("Counter", spawner.gameObject).transform };
        spawner.CustomerLocations[0].localPosition = new Vector3(2, 0, 0);
        spawner.CustomerDepositCanvas = Obj(place + " Orders");
        spawner.OrderNames = new[] { "Coffee" };
        spawner.Prices = new[] { 10 };
        spawner.WorkStarterPanel = Obj("WorkStarterPanel", Hud, false);
        spawner.WorkTimeText = Txt("WorkTime", Hud);
        return spawner;
    }

    // The coffee shop's first shift is Bat's tutorial. Bat stands at x 94 (Marker/Interact, Dialog/Interact
    // pages in CityShops' dialog box); his first dialog's end spawns a tutorial customer, serving it
    // brings him back with the second, whose end ends the shift.
    public const float ShopBatX = 94;
    static void BatTutorial(CustomerSpawner shop)
    {
        shop.isFirstTime = true;
        var bat = At(Obj("CoffeeShopBat", null, false), ShopBatX);
        shop.TutorialObject = bat;
        var marker = Marker(bat, null);
        bat.AddComponent<TutorialManagerReferenceManager>().tutorialIndicator = Obj("BatIndicator", bat, false);
        var talk = Add<DialogManager>("BatDialog", bat, false);
        marker.GameObjectToBeEnabled = talk.gameObject;
        talk.NPCName = "Bat"; CityShops.Speaks(talk);
        BatTutorialTriggerCustomer Step(string name)
        {
            var step = Add<BatTutorialTriggerCustomer>(name, bat, false);
            step.markerHandler = marker; step.dialogManager = talk; step.ParentBatObject = bat; step.customerSpawner = shop;
            return step;
        }
        var serve = Step("ServeStep");
        serve.TriggerNewCustomer = true; serve.CustomerEndInstruction = CustomerInstruction.ShowBatMarker; serve.CustomerEndDialogNum = 2;
        var end = Step("EndStep");
        end.EndTutorial = true;
        talk.CharacterDialogs = new[]
        {
            new Dialog { text = new[] { "I'll show you the coffee shop.", "A customer is coming to the counter: stand by them and hold Interact to hand over a Coffee." }, GMToEnable = serve.gameObject },
            new Dialog { text = new[] { "Serve the customer at the counter first." } },
            new Dialog { text = new[] { "Well done! The faster you serve, the bigger the tip.", "That's the job. Come back tomorrow for a real shift." }, GMToEnable = end.gameObject },
        };
    }

    // CityCore's food stall, opened by its marker in the daytime: StallDeposit/Interact hands
    // over two Brocula, the stall runs 20 s with a customer and leaves a Planetary Stone.
    public static FoodStallManager FoodStall(Vector3 at)
    {
        var stall = Object.FindObjectOfType<FoodStallTracker>().foodStallManager;
        At(stall.gameObject, at.x, at.y);
        Marker(At(Obj("FoodStallMarker"), at.x, at.y), stall.gameObject);
        stall.MeteorCratorDepositCanvas = Obj("FoodStallCanvas", null, false);
        stall.ContentContainer = Obj("Content", stall.MeteorCratorDepositCanvas);
        stall.itemsToDeposit = new List<LightItem> { new LightItem { name = "Brocula", quantity = 2 } };
        var row = Prefab("ItemRow");
        row.AddComponent<Image>();
        var desc = row.AddComponent<UpgradeItemDescPanelManager>();
        desc.ItemName = Txt("Name", row); desc.ItemImage = Img("Icon", row); desc.ItemQuantity = Txt("Quantity", row);
        stall.ItemDescPanelPrefab = row;
        stall.UnavailableSprite = new Sprite();
        stall.spriteRenderer = stall.gameObject.AddComponent<SpriteRenderer>();
        stall.EmptyFoodStallSprite = new Sprite(); stall.FoodStallSpriteWithBrocula = new Sprite();
        stall.screenTransitionEffect = Transition;
        stall.NPCsToShow = new List<GameObject> { At(Obj("StallCustomer", null, false), at.x + 1, at.y) };
        // The stone drops by the stall and flies to the player when it is back.
        AddItem(new Item { name = "Planetary Stone", sprite = new Sprite(), SpaceRequired = 1 });
        stall.PlanetaryStonePrefab = Prefab("PlanetaryStone");
        stall.PlanetaryStonePrefab.AddComponent<SpriteRenderer>();
        Trigger(stall.PlanetaryStonePrefab, 1);
        var stone = stall.PlanetaryStonePrefab.AddComponent<PickableItem>();
        stone.item = new LightItem { name = "Planetary Stone", quantity = 1 }; stone.Speed = 3;
        return stall;
    }

    // CityCore's gift table and sermon starter in the church. The table's marker opens it
    // (GiftTableManager/Select, Interact puts a cake, Close); on Mondays holding SermonStarter/Interact
    // at the pulpit starts the sermon: believers come, the preacher ends it after 20 s, they donate money or blood.
    public static void Church()
    {
        var table = Object.FindObjectOfType<GiftTableManager>();
        At(table.gameObject, GiftTableX);
        table.GiftTableCanvas = Obj("GiftTableCanvas", null, false);
        Marker(table.gameObject, table.GiftTableCanvas);
        table.SelectionIndicators = new List<GameObject> { Obj("CakeRow", table.GiftTableCanvas), Obj("JuiceRow", table.GiftTableCanvas) };
        table.CakeText = Txt("Cakes", table.GiftTableCanvas);
        table.JuiceText = Txt("Juice", table.GiftTableCanvas);
        table.CakeObjects = Enumerable.Range(0, 3).Select(i => Obj("Cake" + i, table.gameObject, false)).ToArray();
        table.JuiceObjects = new[] { Obj("Juice0", table.gameObject, false) };

        var odds = Add<ChurchProbabilityTracker>("ChurchProbability");
        odds.PeopleToSpawn = 2; odds.MaxPeopleToSpawn = 10; odds.MaxBloodOfFaithSpawnProbability = 0.5f;
        odds.BloodOfFaithSpawnProbability = 0.1f; odds.CakeProbability = odds.JuiceProbability = 0.1f; odds.PillarProbability = 0.05f;
        var entry = At(Obj("ChurchEntry"), ChurchX, 1).AddComponent<ExitAndEnterManager>();
        entry.HasExitPoint = true;
        entry.ExitPoint = At(Obj("ChurchDoorStep"), ChurchX).transform;
        entry.screenTransitionEffect = Transition;

        // A believer offering blood shows its symbol; SermonBeliever/Interact in its trigger hides the player
        // for the sucking clip, whose end gives the badge, then the dying clip ends the believer.
        var believer = Prefab("Believer");
        Trigger(believer); // the player's range (SermonBeliever's trigger messages)
        believer.AddComponent<AudioSource>();
        var walker = believer.AddComponent<CharacterController>();
        var sprite = Obj("BelieverSprite", believer);
        walker.animator = sprite.AddComponent<Animator>();
        (walker.aIPath = believer.AddComponent<AIPath>()).endReachedDistance = 0.01f;
        walker.aIDestinationSetter = believer.AddComponent<AIDestinationSetter>();
        var faith = believer.AddComponent<SermonBeliever>();
        faith.animator = walker.animator;
        faith.BloodOfFaithIndicator = Prefab("BloodOfFaithIndicator");
        faith.BloodOfFaithBadgePrefab = Prefab("BloodOfFaithBadge");
        faith.offset = new Vector3(0, 1, 0);
        sprite.AddComponent<SermonBelieverSpriteHandler>().sermonBeliever = faith;
        ClipEvent(sprite, "EndSucking", 2f, "StartSucking");
        ClipEvent(sprite, "HandleDie", 1f, "Die");

        var people = At(Obj("SermonPeopleSpawner", null, false), BelieversX).AddComponent<SermonPeopleSpawner>();
        people.PeoplePrefabs = new[] { believer };
        people.TimeToWaitForEachSpawn = 1;
        people.Destination = At(Obj("ChurchSeats"), ChurchX, 6).transform;
        people.churchEntry = entry;
        people.ChurchPillars = new List<UpgradeTracker>(); // the church and its altar: CityGather's (x 300, 298)

        var sermon = Object.FindObjectOfType<SermonStarter>();
        At(sermon.gameObject, PulpitX);
        Trigger(sermon.gameObject);
        sermon.DayAvailable = 0;
        Object.FindObjectOfType<TaskManager>().singleTasks.Add(new SingleTask { id = "031" }); // the weekly sermon's task
        sermon.SermonTimer = 3;
        sermon.SermonStarterPanel = Obj("SermonStarterPanel", Hud, false);
        sermon.SermonStarterPanel.AddComponent<ShowTask>().TaskId = "031"; // shown with the pulpit's prompt
        Img("Progress", sermon.SermonStarterPanel).gameObject.AddComponent<KeyProgressManager>();
        sermon.SermonPlayer = At(Obj("Preacher", null, false), PulpitX, 4);
        sermon.SermonPlayer.AddComponent<Animator>();
        sermon.SermonPlayer.AddComponent<SermonPlayerHandler>().sermonStarter = sermon;
        ClipEvent(sermon.SermonPlayer, "HandleSermonComplete", 20f);
        sermon.SermonLight = Obj("SermonLight", null, false);
        sermon.PeopleSpawner = people.gameObject;
        sermon.BatGameObjects = new List<GameObject>();
        sermon.TutorialIndicator = Obj("SermonTutorialIndicator", null, false);
    }

    // The bus stop's sign opens the ticket menu (BusTicketManager/Select 0 -1, Buy); the bus
    // leaves for 2 s, then the fade takes the player to the chosen stop. The mines' stop has a sign too.
    public static BusTicketCanvasManager BusStop(Vector3 at)
    {
        var transition = Transition;
        ExitAndEnterManager Stop(string name, float x, float y)
        {
            var stop = At(Obj(name), x, y).AddComponent<ExitAndEnterManager>();
            stop.PlaceName = name; stop.screenTransitionEffect = transition;
            return stop;
        }
        var city = Stop("BusStop", at.x, at.y);
        var mines = Stop("MinesBusStop", at.x + 3, -50);
        var farm = Stop("FarmBusStop", at.x + 13, -50);
        city.ExitPoint = mines.ExitPoint = farm.ExitPoint = city.transform;

        var tickets = Obj("BusTicketCanvas", null, false).AddComponent<BusTicketCanvasManager>();
        tickets.gameObject.AddComponent<AudioSource>();
        tickets.Locations = new[] { Obj("CityMark", tickets.gameObject), Obj("MinesMark", tickets.gameObject), Obj("FarmMark", tickets.gameObject) };
        tickets.Prices = new[] { 0f, 20f, 30f };
        tickets.LocationNames = new[] { "City", "Mines", "Farm" };
        tickets.PlayerIndicator = Obj("PlayerIndicator", tickets.gameObject);
        tickets.SelectedLocationIndicator = Obj("SelectedIndicator", tickets.gameObject);
        tickets.priceText = Txt("Price", tickets.gameObject);
        tickets.LocationNameText = Txt("LocationName", tickets.gameObject);
        tickets.Destinations = new[] { city.transform, mines.transform, farm.transform };
        tickets.exitAndEntryManager = city;
        city.onReachingDestination.AddListener(tickets.HandleGoingToCity);
        mines.onReachingDestination.AddListener(tickets.HandleGoingToMines);
        farm.onReachingDestination.AddListener(tickets.HandleGoingToGreysFarm);

        var bus = At(Obj("Bus", null, false), at.x, at.y + 1).AddComponent<BusHandler>();
        bus.busStop = city;
        bus.screenTransitionEffect = transition;
        tickets.Bus = bus.gameObject;
        var opener = Obj("BusManager", null, false).AddComponent<BusManager>();
        opener.BusTicketCanvas = tickets.gameObject;
        Marker(At(Obj("BusStopSign"), at.x, at.y), opener.gameObject);
        Marker(At(Obj("MinesBusStopSign"), mines.transform.position.x, mines.transform.position.y), opener.gameObject);
        Marker(At(Obj("FarmBusStopSign"), farm.transform.position.x, farm.transform.position.y), opener.gameObject);
        return tickets;
    }

    // What the screen shows of this part, for `show`: the places on one line, an open screen of theirs on a second.
    public static void Show()
    {
        var places = new List<string>();
        var coop = Object.FindObjectOfType<EggSpawner>();
        if (coop != null) places.Add($"coop {Object.FindObjectsOfType<ChickenManager>().Length} chickens, {coop.EggCount} eggs");
        foreach (var shop in Object.FindObjectsOfType<CustomerSpawner>())
        {
            var waiting = shop.CustomerDepositCanvas.GetComponentsInChildren<CustomerOrderInfoManager>();
            if (shop.WorkStarterPanel.activeSelf) places.Add($"{shop.WorkPlaceName}: WorkStarter/Interact starts a shift");
            if (shop.TutorialObject != null && shop.TutorialObject.activeSelf)
                places.Add("Bat's tutorial" + (shop.TutorialObject.GetComponent<MarkerHandler>().enabled ? ": talk to Bat (Marker/Interact)" : ""));
            if (shop.GetComponentsInChildren<Customer>().Length > 0)
                places.Add($"{shop.WorkPlaceName} shift {shop.WorkTimeText.text}".TrimEnd() + ", orders: " + string.Join(", ", waiting.Select(o => o.ItemName + (o.Fire1Key.activeSelf ? " (hold Customer/Interact)" : ""))));
        }
        var table = Object.FindObjectOfType<GiftTableManager>();
        if (table != null && table.CakeText != null && (table.TotalCakes + table.TotalJuice > 0 || table.GiftTableCanvas.activeSelf))
            places.Add($"gift table {table.TotalCakes} cakes, {table.TotalJuice} juice");
        // The believers, and where blood is offered (its symbol), being taken (the sucking clip) and the badge is.
        var believers = Object.FindObjectsOfType<SermonBeliever>();
        bool Has(SermonBeliever b, string part) => b.GetComponentsInChildren<Transform>().Any(t => t.name == part + "(Clone)");
        string Where(string what, System.Func<SermonBeliever, bool> f)
        {
            var at = believers.Where(f).Select(b => $" ({b.transform.position.x:0.#}, {b.transform.position.y:0.#})").ToList();
            return at.Count == 0 ? "" : ", " + what + " at" + string.Concat(at);
        }
        if (believers.Length > 0) places.Add($"church {believers.Length} believers" + Where("blood offered", b => Has(b, "BloodOfFaithIndicator"))
            + Where("blood being taken", b => b.animator.GetBool("StartSucking")) + Where("the badge", b => Has(b, "BloodOfFaithBadge")));
        if (places.Count > 0) System.Console.WriteLine("  " + string.Join("; ", places));

        var screens = new List<string>();
        var results = Object.FindObjectOfType<WorkResultManager>();
        if (results != null && results.ResultPanel != null && results.ResultPanel.activeSelf)
            screens.Add($"work result: {results.PlaceNameText.text}, {results.CustomersServedText.text} served, ${results.MoneyEarnedText.text}, {results.Stars.Count(s => s.activeSelf)} stars");
        var stall = Object.FindObjectOfType<FoodStallTracker>()?.foodStallManager;
        if (stall != null && stall.MeteorCratorDepositCanvas != null && stall.MeteorCratorDepositCanvas.activeSelf)
            screens.Add("food stall wants " + string.Join(", ", stall.ContentContainer.GetComponentsInChildren<UpgradeItemDescPanelManager>().Select(d => d.ItemName.text + " " + d.ItemQuantity.text)));
        if (table != null && table.GiftTableCanvas != null && table.GiftTableCanvas.activeSelf) screens.Add("gift table open");
        var tickets = Object.FindObjectOfType<BusTicketCanvasManager>();
        if (tickets != null) screens.Add($"bus tickets: {tickets.LocationNameText.text} {tickets.priceText.text}");
        if (screens.Count > 0) System.Console.WriteLine("  " + string.Join("; ", screens));
    }
}
