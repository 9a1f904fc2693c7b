using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static SmallScene;

// J07 the phone's inventory screen, built as the city scene builds it.
public class InventoryScreenTests : EngineTest
{
    [Fact]
    public void EatingFromTheInventoryScreen()
    {
        PlayerController player = null;
        InventoryCanvasManager phone = null;
        EngineHost.Build(() =>
        {
            player = Player(0, new LightItem { name = "Cake", quantity = 2 }, new LightItem { name = "Brocula", quantity = 4 });
            player.Stamina = 100;
            var cake = Find<ItemsCollection>().items[0];
            cake.isEdible = true; cake.StaminaGainedAfterEating = 20;
            var cycle = Add<DayAndNightCycle>("DayAndNight");
            cycle.secondsToDayEnd = 300; cycle.light2D = Add<Light2D>("Light");
            Find<StatsManager>().clockManager = Add<ClockManager>("Clock");
            var inventory = Scenes.Inventory(player.GetComponent<ItemManager>());
            Add<AllCanvasManager>("AllCanvas").InventoryCanvas = inventory;
            phone = inventory.GetComponent<InventoryCanvasManager>();
        });
        EngineHost.Step();

        InputSystemDriver.Tap("Player/Inventory");
        EngineHost.Step(2);
        string[] Tiles() => phone.PhoneObject.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
        Assert.Equal(new[] { "2", "4" }, Tiles());
        Assert.Equal("6 / 30", phone.SpaceText.text);

        InputSystemDriver.Press("Inventory/Consume"); // hold to eat the selected cake
        EngineHost.Run(1.05f);
        InputSystemDriver.Release("Inventory/Consume");
        EngineHost.Step();
        Assert.Equal(120, player.Stamina);
        Assert.Equal(new[] { "1", "4" }, Tiles());
        Assert.Equal("5 / 30", phone.SpaceText.text);
    }
}
