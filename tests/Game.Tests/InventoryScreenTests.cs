using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

// J07 the phone's inventory screen in the city: hold to eat or drop the selected item.
public class InventoryScreenTests : EngineTest
{
    InventoryCanvasManager phone;

    void Open()
    {
        Street.Build();
        phone = Scenes.Canvases.InventoryCanvas.GetComponent<InventoryCanvasManager>();
        InputSystemDriver.Tap("Player/Inventory");
        EngineHost.Step(2);
    }

    static void Hold(string action)
    {
        InputSystemDriver.Press(action);
        EngineHost.Run(1.05f);
        InputSystemDriver.Release(action);
        EngineHost.Step();
    }

    // A second item collection in the scene starting in the same frame: one of the two stays, and the screen counts on it.
    [Fact]
    public void OneOfTwoItemCollectionsStays()
    {
        EngineHost.Build(() => { Scenes.CityCore(); CityShops.Build(); new GameObject("ItemsCollection").AddComponent<ItemsCollection>().items = Scenes.Items; });
        EngineHost.Step();
        Assert.Single(Object.FindObjectsOfType<ItemsCollection>());
        phone = Scenes.Canvases.InventoryCanvas.GetComponent<InventoryCanvasManager>();
        InputSystemDriver.Tap("Player/Inventory");
        EngineHost.Step(2);
        Assert.Equal("4 / 30", phone.SpaceText.text);
    }

    [Fact]
    public void EatingFromTheInventoryScreen()
    {
        Open();
        string[] Tiles() => phone.PhoneObject.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
        Assert.Equal(new[] { "3", "1" }, Tiles());
        Assert.Equal("4 / 30", phone.SpaceText.text);

        Hold("Inventory/Consume"); // the selected apple
        Assert.Equal(220, Scenes.Player.Stamina);
        Assert.Equal(new[] { "2", "1" }, Tiles());
        Assert.Equal("3 / 30", phone.SpaceText.text);
    }

    // The axe is not edible (its eat key is hidden): a hold on Consume does nothing, one on Drop drops it.
    [Fact]
    public void ConsumeOnTheAxeDoesNothingDropDropsIt()
    {
        Open();
        InputSystemDriver.Move("Inventory/Select", new Vector2(1, 0));
        EngineHost.Step();
        InputSystemDriver.Move("Inventory/Select", Vector2.zero);
        Hold("Inventory/Consume");
        Assert.Equal(1, Street.Items.GetItemQuantity("Axe"));
        Hold("Inventory/Drop");
        Assert.Equal(0, Street.Items.GetItemQuantity("Axe"));
    }
}
