using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static SmallScene;

// J41 bus travel (the city's bus stop, CityWork), J18 quest arrows hidden inside buildings (ExitAndEnterManager, ShowTarget, QuestTracker).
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
        EngineHost.Build(() => { Scenes.CityCore(); CityWork.Build(); });
        EngineHost.Step();
        PlayerController player = Scenes.Player;
        ScreenTransitionEffect transition = Find<ScreenTransitionEffect>();
        MarkerHandler sign = Object.FindObjectsOfType<MarkerHandler>().Single(m => m.name == "BusStopSign");
        BusManager opener = sign.GameObjectToBeEnabled.GetComponent<BusManager>();
        BusTicketCanvasManager tickets = opener.BusTicketCanvas.GetComponent<BusTicketCanvasManager>();
        GameObject bus = tickets.Bus;

        player.transform.position = sign.transform.position;
        EngineHost.Step();
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        Assert.Equal(("$ 0", "City"), (tickets.priceText.text, tickets.LocationNameText.text));
        InputSystemDriver.Move("BusTicketManager/Select", new Vector2(0, -1));
        Assert.Equal(("$ 20", "Mines"), (tickets.priceText.text, tickets.LocationNameText.text));
        InputSystemDriver.Tap("BusTicketManager/Buy");

        Assert.Equal(30, player.Money);
        Assert.Equal(new[] { "$20 Spent on Bus Travel" }, Shown());
        Assert.Equal("Have a good trip!", Find<BatNotificationManager>().NotificationText.text);
        Assert.False(tickets.gameObject.activeSelf);
        Assert.False(opener.gameObject.activeSelf);
        Assert.True(bus.activeSelf);

        EngineHost.Run(2.1f);
        Assert.False(bus.activeSelf);
        Assert.True(transition.Image.activeSelf);
        EngineHost.Run(1f); // the fade's clip ends in its teleport
        Assert.Equal(tickets.Destinations[1].position, player.transform.position);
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
