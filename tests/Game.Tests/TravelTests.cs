using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static SmallScene;

// J41 bus travel, J18 quest arrows hidden inside buildings (ExitAndEnterManager, ShowTarget, QuestTracker).
public class TravelTests : EngineTest
{
    static ExitAndEnterManager Door(string name, Vector3 at, ScreenTransitionEffect transition)
    {
        var door = Add<ExitAndEnterManager>(name);
        door.transform.position = at;
        door.screenTransitionEffect = transition;
        return door;
    }

    [Fact]
    public void BusTicketPaysTheFareAndTheBusTakesThePlayer()
    {
        PlayerController player = null;
        ScreenTransitionEffect transition = null;
        BusTicketCanvasManager tickets = null;
        BusManager opener = null;
        BusHandler bus = null;
        EngineHost.Build(() =>
        {
            player = Player(50);
            transition = Transition(player);
            var busStop = Door("BusStop", Vector3.zero, transition);
            busStop.ExitPoint = busStop.transform;
            var mines = Door("MinesBusStop", new Vector3(100, 0, 0), transition);
            mines.ExitPoint = busStop.transform;

            tickets = Obj("BusTicketCanvas", null, false).AddComponent<BusTicketCanvasManager>();
            tickets.gameObject.AddComponent<AudioSource>();
            tickets.Locations = new[] { Obj("CityMark", tickets.gameObject), Obj("MinesMark", tickets.gameObject), Obj("FarmMark", tickets.gameObject) };
            tickets.Prices = new[] { 0f, 20f, 30f };
            tickets.LocationNames = new[] { "City", "Mines", "Farm" };
            tickets.PlayerIndicator = Obj("PlayerIndicator", tickets.gameObject);
            tickets.SelectedLocationIndicator = Obj("SelectedIndicator", tickets.gameObject);
            tickets.priceText = Txt("Price", tickets.gameObject);
            tickets.LocationNameText = Txt("LocationName", tickets.gameObject);
            tickets.Destinations = new[] { busStop.transform, mines.transform, Obj("FarmBusStop").transform };
            tickets.exitAndEntryManager = busStop;
            mines.onReachingDestination.AddListener(tickets.HandleGoingToMines);

            bus = Obj("Bus", null, false).AddComponent<BusHandler>();
            bus.busStop = busStop;
            bus.screenTransitionEffect = transition;
            tickets.Bus = bus.gameObject;
            opener = Obj("BusManager", null, false).AddComponent<BusManager>();
            opener.BusTicketCanvas = tickets.gameObject;
        });
        EngineHost.Step();

        opener.gameObject.SetActive(true); // the bus stop's marker
        EngineHost.Step();
        Assert.Equal(("$ 0", "City"), (tickets.priceText.text, tickets.LocationNameText.text));
        InputSystemDriver.Move("BusTicketManager/Select", new Vector2(0, -1));
        Assert.Equal(("$ 20", "Mines"), (tickets.priceText.text, tickets.LocationNameText.text));
        InputSystemDriver.Tap("BusTicketManager/Buy");

        Assert.Equal(30, player.Money);
        Assert.Equal(new[] { "$20 Spent on Bus Travel" }, Notifications());
        Assert.Equal("Have a good trip!", Find<BatNotificationManager>().NotificationText.text);
        Assert.False(tickets.gameObject.activeSelf);
        Assert.False(opener.gameObject.activeSelf);
        Assert.True(bus.gameObject.activeSelf);

        EngineHost.Run(2.1f);
        Assert.False(bus.gameObject.activeSelf);
        Assert.True(transition.Image.activeSelf);
        transition.SendMessage("HandleCompleteStartEffect"); // the fade's animation event
        Assert.Equal(new Vector3(100, 0, 0), player.transform.position);
        Assert.Equal(1, tickets.CurrentLocation);
    }

    [Fact]
    public void QuestArrowHidesInsideBuildingsAndReturnsOutside()
    {
        PlayerController player = null;
        ScreenTransitionEffect transition = null;
        Target arrow = null, offArrow = null;
        GameObject questStep = null;
        ExitAndEnterManager shopDoor = null, shopExit = null;
        EngineHost.Build(() =>
        {
            player = Player(0);
            transition = Transition(player);
            arrow = Add<Target>("QuestArrow");
            arrow.enabled = false;
            offArrow = Add<Target>("OtherArrow");
            offArrow.enabled = false;
            Add<QuestTracker>("QuestTracker").arrowTargets.AddRange(new[] { new TargetObjects { target = arrow }, new TargetObjects { target = offArrow } });
            questStep = Obj("QuestStep", null, false);
            questStep.AddComponent<ShowTarget>().TargetToShow = arrow;

            shopDoor = Door("ShopDoor", new Vector3(5, 0, 0), transition);
            shopDoor.enterOrExit = EnterOrExit.Enter; shopDoor.isInside = true;
            shopExit = Door("ShopExit", new Vector3(50, 0, 0), transition);
            shopExit.enterOrExit = EnterOrExit.Exit;
            shopDoor.ExitPoint = shopExit.transform;
            shopExit.ExitPoint = Obj("OutsideShop").transform;
            shopExit.ExitPoint.position = new Vector3(5, -1, 0);
        });
        EngineHost.Step();
        questStep.SetActive(true);
        Assert.True(arrow.enabled);

        void UseDoor(ExitAndEnterManager door)
        {
            door.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
            EngineHost.Step();
            Assert.True(transition.Panel.activeSelf);
            InputSystemDriver.Tap("Exit/Interact");
            transition.SendMessage("HandleCompleteStartEffect");
            door.SendMessage("OnTriggerExit2D", player.GetComponent<Collider2D>());
            EngineHost.Run(1.1f);
        }

        UseDoor(shopDoor);
        Assert.Equal(shopExit.transform.position, player.transform.position);
        Assert.False(arrow.enabled);

        UseDoor(shopExit);
        Assert.Equal(new Vector3(5, -1, 0), player.transform.position);
        Assert.True(arrow.enabled);
        Assert.False(offArrow.enabled); // arrows come back as they were
    }
}
