using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

// J36: work shifts with customers (CustomerSpawner, Customer, WorkManager, WorkResultManager).
public class WorkShiftTests : EngineTest
{
    // What the main city holds for a shift, built as the scene would hold it.
    class City
    {
        public PlayerController Player;
        public Collider2D PlayerCollider;
        public WorkManager Work;
        public WorkResultManager Results;
        public Text ResultPlace, ResultServed, ResultMoney;
        public GameObject[] ResultStars;
        public Text BatText;
        public Transform Prefabs;
        public Sprite CoffeeSprite = new Sprite();
        public Transform DepositCanvas;
        public ConsumtionNotificationManager Consumption;
    }

    static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static Text TextUnder(Transform parent) => Go("Text", parent).AddComponent<Text>();

    static City BuildCity(params string[] places)
    {
        var c = new City();
        EngineHost.Build(() =>
        {
            SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs();
            c.Prefabs = Go("Prefabs", null, false).transform;
            var cam = Go("Main Camera"); cam.tag = "MainCamera"; cam.AddComponent<Camera>();
            Go("Music").AddComponent<AudioSource>().gameObject.AddComponent<BackgroundMusic>();
            Go("Tasks").AddComponent<TaskManager>();
            Go("TaskPanel").AddComponent<TaskPanelManager>();
            Go("Items").AddComponent<ItemsCollection>().items = new List<Item> { new Item { name = "Coffee", SpaceRequired = 1, sprite = c.CoffeeSprite } };
            Go("Achievements").AddComponent<AchievementTracker>();

            var bat = Go("BatNotification").AddComponent<BatNotificationManager>();
            bat.BatNotficationPanel = Go("Panel", bat.transform, false);
            bat.NotificationText = c.BatText = TextUnder(bat.transform);
            c.Consumption = Go("Consumption").AddComponent<ConsumtionNotificationManager>();
            var panel = Go("ConsumptionPanel", c.Prefabs).AddComponent<ConsumptionPanel>();
            panel.text = TextUnder(panel.transform);
            c.Consumption.ConsumptionNotificationPanelPrefab = panel.gameObject;

            c.Work = Go("WorkManager").AddComponent<WorkManager>();
            foreach (string place in places) c.Work.workingPlace.Add(new WorkingPlace { Name = place });
            c.Results = Go("WorkResult").AddComponent<WorkResultManager>();
            c.Results.ResultPanel = Go("ResultPanel", c.Results.transform, false);
            c.Results.PlaceNameText = c.ResultPlace = TextUnder(c.Results.ResultPanel.transform);
            c.Results.CustomersServedText = c.ResultServed = TextUnder(c.Results.ResultPanel.transform);
            c.Results.MoneyEarnedText = c.ResultMoney = TextUnder(c.Results.ResultPanel.transform);
            c.Results.Stars = c.ResultStars = Enumerable.Range(0, 5).Select(i => Go("Star", c.Results.ResultPanel.transform, false)).ToArray();
            c.DepositCanvas = Go("CustomerDepositCanvas").transform;

            var player = Go("Player"); player.tag = "Player";
            player.AddComponent<Rigidbody2D>();
            c.PlayerCollider = player.AddComponent<BoxCollider2D>();
            var items = player.AddComponent<ItemManager>();
            items.isInPlayer = true; items.TotalSpace = 20;
            items.items.Add(new LightItem { name = "Coffee", quantity = 2 });
            c.Player = player.AddComponent<PlayerController>();
            c.Player.animator = player.AddComponent<Animator>();
            c.Player.Health = 100; c.Player.Stamina = 100;
        });
        EngineHost.Step();
        return c;
    }

    // A workplace's counter: one customer spot 2 units from the door, coffee for 10.
    static CustomerSpawner BuildWorkplace(City c, string place, Vector3 at)
    {
        CustomerSpawner spawner = null;
        EngineHost.Build(() =>
        {
            var ratingsPanel = Go("Ratings", c.Prefabs).AddComponent<CustomerRating>();
            ratingsPanel.Ratings = Enumerable.Range(0, 5).Select(i => Go("Star", ratingsPanel.transform, false)).ToArray();
            var order = Go("OrderInfo", c.Prefabs).AddComponent<CustomerOrderInfoManager>();
            order.OrderImage = Go("Icon", order.transform).AddComponent<Image>();
            order.slider = Go("Patience", order.transform).AddComponent<Slider>();
            order.DepositSlider = Go("Deposit", order.transform).AddComponent<Slider>();
            order.Fire1Key = Go("Fire1Key", order.transform, false);
            order.RatingsPanelPrefab = ratingsPanel.gameObject;

            var customerGo = Go("Customer", c.Prefabs);
            customerGo.AddComponent<AudioSource>();
            var customer = customerGo.AddComponent<Customer>();
            customer.CanHaveTips = true;
            customer.TimeToResetDestination = 10;
            customer.CustomerOrderInfoPanelPrefab = order.gameObject;
            var walker = customerGo.AddComponent<CharacterController>();
            walker.animator = customerGo.AddComponent<Animator>();
            walker.aIDestinationSetter = customerGo.AddComponent<AIDestinationSetter>();
            walker.aIPath = customerGo.AddComponent<AIPath>();

            spawner = Go(place).AddComponent<CustomerSpawner>();
            spawner.transform.position = at;
            spawner.WorkPlaceName = place;
            spawner.TotalWorkTimeInSeconds = 40;
            spawner.MinTimeBetweenCustomers = spawner.MaxTimeBetweenCustomers = 3;
            spawner.CustomerPrefabs = new[] { customerGo };
            spawner.SpawnPoint = Go("Door", spawner.transform).transform;
            spawner.CustomerLocations = new[] { Go("Counter", spawner.transform).transform };
            spawner.CustomerLocations[0].localPosition = new Vector3(2, 0, 0);
            spawner.CustomerDepositCanvas = c.DepositCanvas.gameObject;
            spawner.OrderNames = new[] { "Coffee" };
            spawner.Prices = new[] { 10 };
            spawner.WorkStarterPanel = Go("WorkStarterPanel", spawner.transform, false);
            spawner.WorkTimeText = TextUnder(spawner.transform);
        });
        EngineHost.Step();
        return spawner;
    }

    static Customer[] CustomersOf(CustomerSpawner s) => s.GetComponentsInChildren<Customer>();
    static int ActiveCount(IEnumerable<GameObject> stars) => stars.Count(s => s.activeSelf);

    [Fact]
    public void A_shift_serves_customers_pays_with_tips_and_ends_on_time_until_nightfall()
    {
        City c = BuildCity("Coffee Shop");
        c.Work.UnlockWorkPlace("Coffee Shop");
        CustomerSpawner shop = BuildWorkplace(c, "Coffee Shop", new Vector3(10, 0, 0));

        shop.SendMessage("OnTriggerEnter2D", c.PlayerCollider);
        Assert.True(shop.WorkStarterPanel.activeSelf);
        InputSystemDriver.Tap("WorkStarter/Interact");
        Assert.False(shop.WorkStarterPanel.activeSelf);

        // The first customer walks from the door to the counter and orders coffee.
        EngineHost.Run(1);
        Customer first = Assert.Single(CustomersOf(shop));
        Assert.InRange(first.transform.position.x, 10.5f, 11.5f);
        EngineHost.Run(2);
        Assert.Equal(new Vector3(12, 0, 0), first.transform.position);
        CustomerOrderInfoManager order = c.DepositCanvas.GetComponentInChildren<CustomerOrderInfoManager>();
        Assert.Same(c.CoffeeSprite, order.OrderImage.sprite);
        Assert.Equal("00 : 37", shop.WorkTimeText.text);

        // Holding Interact for a second beside it hands over a coffee: price 10 plus a full tip at 5 stars.
        first.SendMessage("OnTriggerEnter2D", c.PlayerCollider);
        Assert.True(order.Fire1Key.activeSelf);
        InputSystemDriver.Press("Customer/Interact");
        EngineHost.Run(1.1f);
        InputSystemDriver.Release("Customer/Interact");
        first.SendMessage("OnTriggerExit2D", c.PlayerCollider);
        Assert.Equal(20, c.Player.Money);
        Assert.Equal(1, c.Player.GetComponent<ItemManager>().GetItemQuantity("Coffee"));
        Assert.Equal(5, ActiveCount(order.GetComponentInChildren<CustomerRating>().Ratings));
        Assert.Equal("Tip received: $10", c.Consumption.GetComponentInChildren<ConsumptionPanel>().text.text);

        // It goes home; the next two are not served and leave after 10 s, rating 1: (5 + 1 + 1) / 3
        // shows 2 stars when the 40 s are up.
        EngineHost.Run(3);
        Assert.True(first == null);
        EngineHost.Run(34);
        Assert.True(c.Results.ResultPanel.activeSelf);
        Assert.Equal("Coffee Shop", c.ResultPlace.text);
        Assert.Equal("1", c.ResultServed.text);
        Assert.Equal("20", c.ResultMoney.text);
        Assert.Equal(2, ActiveCount(c.ResultStars));
        Assert.True(c.Player.isShowingDialog);
        WorkingPlace placeState = c.Work.GetWorkingPlace("Coffee Shop");
        Assert.Equal(1, placeState.TimesWorked);
        Assert.False(placeState.canWorkAgain);
        EngineHost.Run(5);
        Assert.Empty(CustomersOf(shop));

        InputSystemDriver.Tap("WorkResultManager/Close");
        Assert.False(c.Results.ResultPanel.activeSelf);
        Assert.False(c.Player.isShowingDialog);

        // The same day the place refuses another shift; after nightfall it offers one again.
        shop.SendMessage("OnTriggerExit2D", c.PlayerCollider);
        shop.SendMessage("OnTriggerEnter2D", c.PlayerCollider);
        Assert.False(shop.WorkStarterPanel.activeSelf);
        Assert.Equal("You have already worked here today. Come back tomorrow.", c.BatText.text);
        c.Work.EnableWorking();
        shop.SendMessage("OnTriggerExit2D", c.PlayerCollider);
        shop.SendMessage("OnTriggerEnter2D", c.PlayerCollider);
        InputSystemDriver.Tap("WorkStarter/Interact");
        Assert.Single(CustomersOf(shop));
    }

    [Fact]
    public void The_Mayors_quests_unlock_the_garage_then_the_coffee_shop_and_restaurant()
    {
        City c = BuildCity("Garage", "Coffee Shop", "Restaurant");
        CustomerSpawner garage = BuildWorkplace(c, "Garage", new Vector3(10, 0, 0));
        CustomerSpawner coffee = BuildWorkplace(c, "Coffee Shop", new Vector3(20, 0, 0));
        MarkerHandler farmerMarker = null;
        DialogManager mayor = null;
        EngineHost.Build(() =>
        {
            var npc = Go("Mayor");
            npc.transform.position = new Vector3(5, 5, 0);
            farmerMarker = Go("Farmer").AddComponent<MarkerHandler>();
            farmerMarker.enabled = false;
            var firstRun = Go("MayorFirstRun", npc.transform, false).AddComponent<MayorFirstRun>();
            firstRun.WorkPermitPrefab = Go("Work Permit", c.Prefabs);
            var secondRunEnd = Go("MayorSecondRunEnd", npc.transform, false).AddComponent<MayorSecondRunEnd>();
            secondRunEnd.FarmerMarkerHandler = farmerMarker;
            mayor = Go("Dialog", npc.transform, false).AddComponent<DialogManager>();
            mayor.CharacterDialogs = new[]
            {
                new Dialog { text = new[] { "Welcome.", "Work at the garage." }, GMToEnable = firstRun.gameObject },
                new Dialog { text = new[] { "Well done." }, GMToEnable = secondRunEnd.gameObject },
            };
        });
        EngineHost.Step();

        coffee.SendMessage("OnTriggerEnter2D", c.PlayerCollider);
        Assert.Equal("You cannot work here yet.", c.BatText.text);
        Assert.False(coffee.WorkStarterPanel.activeSelf);

        // Talking to the Mayor to the end of the first quest dialog.
        mayor.gameObject.SetActive(true);
        EngineHost.Step();
        InputSystemDriver.Tap("Dialog/Interact");
        InputSystemDriver.Tap("Dialog/Interact");
        Assert.Equal(new[] { true, false, false }, c.Work.workingPlace.Select(p => p.isUnlocked));
        Assert.Equal(new Vector3(5, 5, 0), Object.FindObjectsOfType<Transform>().Single(t => t.name == "Work Permit(Clone)").position);
        garage.SendMessage("OnTriggerEnter2D", c.PlayerCollider);
        Assert.True(garage.WorkStarterPanel.activeSelf);

        mayor.CurrentQuestDialogNumber = 1;
        mayor.gameObject.SetActive(true);
        InputSystemDriver.Tap("Dialog/Interact");
        Assert.All(c.Work.workingPlace, p => Assert.True(p.isUnlocked));
        Assert.True(farmerMarker.enabled);
        coffee.SendMessage("OnTriggerExit2D", c.PlayerCollider);
        coffee.SendMessage("OnTriggerEnter2D", c.PlayerCollider);
        Assert.True(coffee.WorkStarterPanel.activeSelf);
    }

    [Fact]
    public void Dying_ends_only_the_running_shift()
    {
        City c = BuildCity("Garage", "Coffee Shop");
        c.Work.UnlockWorkPlace("Garage");
        c.Work.UnlockWorkPlace("Coffee Shop");
        BuildWorkplace(c, "Garage", new Vector3(-10, 0, 0));
        CustomerSpawner shop = BuildWorkplace(c, "Coffee Shop", new Vector3(10, 0, 0));
        PlayerDeathManager death = null;
        EngineHost.Build(() =>
        {
            death = c.Player.gameObject.AddComponent<PlayerDeathManager>();
            death.DeathCanvas = Go("DeathCanvas", null, false);
            var fade = Go("ScreenTransition");
            fade.AddComponent<Animator>();
            fade.AddComponent<ScreenTransitionEffect>().Image = Go("Image", fade.transform, false);
        });
        shop.SendMessage("OnTriggerEnter2D", c.PlayerCollider);
        InputSystemDriver.Tap("WorkStarter/Interact");
        EngineHost.Run(3);

        // Killed mid-shift: the death animation's event, then Interact on the death screen.
        c.Player.DamagePlayer(100);
        c.Player.SendMessage("HandleDeath");
        InputSystemDriver.Tap("PlayerDeathManager/Interact");
        EngineHost.Step();

        Assert.Empty(CustomersOf(shop));
        Assert.True(c.Results.ResultPanel.activeSelf);
        Assert.Equal("Coffee Shop", Assert.Single(c.Results.OldRatings).PlaceName);
        Assert.Equal(new[] { 0, 1 }, c.Work.workingPlace.Select(p => p.TimesWorked));
        Assert.Equal(new[] { true, false }, c.Work.workingPlace.Select(p => p.canWorkAgain));
    }
}
