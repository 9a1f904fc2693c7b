/*
 * Checks bus travel between the city's stop and the farm's. A sign's marker opens the ticket
 * canvas, Select moves through the destinations, and Buy charges the fare and closes both
 * canvases. A bus then shows for about 2 s, a screen fade follows, and the fade's clip teleports
 * the player to the chosen destination. Only CityWork is built on the city core here.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// Bus travel (the city's bus stop, CityWork).
public class TravelTests : EngineTest
{
    [Fact]
    public void BusTicketPaysTheFareAndTheBusTakesThePlayer()
    {
        EngineHost.Build(() => { Scenes.CityCore(); CityWork.Build(); });
        EngineHost.Step();
        PlayerController player = Scenes.Player;
        ScreenTransitionEffect transition = Find<ScreenTransitionEffect>();
        // The sign is found by its name. Its marker enables the BusManager object, whose ticket
        // canvas holds the price, the destinations and the bus.
        MarkerHandler sign = Object.FindObjectsOfType<MarkerHandler>().Single(m => m.name == "BusStopSign");
        BusManager opener = sign.GameObjectToBeEnabled.GetComponent<BusManager>();
        BusTicketCanvasManager tickets = opener.BusTicketCanvas.GetComponent<BusTicketCanvasManager>();
        GameObject bus = tickets.Bus;

        player.transform.position = sign.transform.position;
        EngineHost.Step();
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        // The list opens on the current location, City, at $0.
        Assert.Equal(("$ 0", "City"), (tickets.priceText.text, tickets.LocationNameText.text));
        InputSystemDriver.Move("BusTicketManager/Select", new Vector2(0, -1));
        // One downward Select shows Mines for $20.
        Assert.Equal(("$ 20", "Mines"), (tickets.priceText.text, tickets.LocationNameText.text));
        InputSystemDriver.Tap("BusTicketManager/Buy");

        // Paying $20 leaves 30, so the player starts this scene with 50.
        Assert.Equal(30, player.Money);
        Assert.Equal(new[] { "$20 Spent on Bus Travel" }, Shown());
        Assert.Equal("Have a good trip!", Find<BatNotificationManager>().NotificationText.text);
        Assert.False(tickets.gameObject.activeSelf);
        Assert.False(opener.gameObject.activeSelf);
        Assert.True(bus.activeSelf);

        // After 2.1 s the bus is gone and the fade image is showing.
        EngineHost.Run(2.1f);
        Assert.False(bus.activeSelf);
        Assert.True(transition.Image.activeSelf);
        EngineHost.Run(1f); // the fade's clip ends in its teleport
        // Index 1, the stop picked by one Down, becomes both the player's position and
        // CurrentLocation.
        Assert.Equal(tickets.Destinations[1].position, player.transform.position);
        Assert.Equal(1, tickets.CurrentLocation);
    }

    // From the farm's stop its own sign sells the trip back to the city.
    [Fact]
    public void TheFarmsSignTakesThePlayerBackToTheCity()
    {
        EngineHost.Build(() => { Scenes.CityCore(); CityWork.Build(); });
        EngineHost.Step();
        // Ride walks to a sign, opens its tickets, moves twice in direction y and buys. The zero
        // move between moves makes each one count as a separate selection.
        void Ride(string sign, float y)
        {
            Scenes.Player.transform.position = Object.FindObjectsOfType<MarkerHandler>().Single(m => m.name == sign).transform.position;
            EngineHost.Step();
            InputSystemDriver.Tap("Marker/Interact");
            EngineHost.Step(2);
            for (int i = 0; i < 2; i++) { InputSystemDriver.Move("BusTicketManager/Select", new Vector2(0, y)); InputSystemDriver.Move("BusTicketManager/Select", Vector2.zero); }
            InputSystemDriver.Tap("BusTicketManager/Buy");
            // 3.1 s covers the 2.1 s bus and the 1 s fade.
            EngineHost.Run(3.1f);
        }
        Ride("BusStopSign", -1);
        // The farm's stop lies 13 right of BusStopX, at y −50.
        Assert.Equal(new Vector3(CityWork.BusStopX + 13, -50, 0), Scenes.Player.transform.position);
        Ride("FarmBusStopSign", 1);
        Assert.Equal(new Vector3(CityWork.BusStopX, 0, 0), Scenes.Player.transform.position);
    }
}
