using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

// The phone's inventory screen in the city: hold to eat or drop the selected item.
public class InventoryScreenTests : EngineTest
{
    InventoryCanvasManager phone;

    void Open(params LightItem[] inventory)
    {
        Street.Build();
        if (inventory.Length > 0) Street.Give(inventory);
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

    static void Stick(float x)
    {
        InputSystemDriver.Move("Inventory/Select", new Vector2(x, 0));
        EngineHost.Step();
        InputSystemDriver.Move("Inventory/Select", Vector2.zero);
        EngineHost.Run(0.4f);
    }

    // The selected tile shows UnselectedBG (the two sprites are used the other way round from their names).
    Sprite Tile(int i) => phone.PhoneObject.transform.GetChild(i).GetComponent<Image>().sprite;

    // A second item collection in the scene starting in the same frame: one of the two stays, and the screen counts on it.
    [Fact]
    public void OneOfTwoItemCollectionsStays()
    {
        EngineHost.Build(() => { Scenes.CityCore(); CityShops.Build(); new GameObject("ItemsCollection").AddComponent<ItemsCollection>().items = Scenes.Items; });
        EngineHost.Step();
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ItemsCollection>());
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

    // The tiles built again when eating changes the items keep the selection.
    [Fact]
    public void EatingKeepsTheSelectedTile()
    {
        Open();
        Hold("Inventory/Consume");
        Assert.Equal(phone.UnselectedBG, Tile(0));
    }

    // A click eating the last unit of the selected last tile selects the tile left; the stick moves on from it.
    [Fact]
    public void ClickingAwayTheLastTileSelectsTheOneLeft()
    {
        Open(new LightItem { name = "Axe", quantity = 1, currentHealth = 20 }, new LightItem { name = "Apple", quantity = 1 });
        Stick(1); // the apple
        phone.PhoneObject.transform.GetChild(1).GetComponent<Button>().onClick.Invoke();
        EngineHost.Step();
        Assert.Equal(phone.UnselectedBG, Tile(0));
        var log = new StringWriter(); var output = Console.Out; Console.SetOut(log);
        Stick(-1);
        Console.SetOut(output);
        Assert.DoesNotContain("Exception", log.ToString());
    }
}
