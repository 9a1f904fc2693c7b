using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static SmallScene;

// J41 bus travel.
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
}
