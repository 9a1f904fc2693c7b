using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static CityShops;

// The chest (x 40) with its marker and canvas: moving items both ways.
public class ChestTests : EngineTest
{
    static void Open(params LightItem[] inventory)
    {
        Street.Build();
        Street.Give(inventory);
        Street.WalkTo(40);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Run(0.6f); // transfers are taken half a second after opening
    }

    static string[] Labels(GameObject area) => area.GetComponentsInChildren<Toggle>().Select(t => t.GetComponentInChildren<Text>().text).ToArray();

    static void Key(string action) { InputSystemDriver.Tap("Trunk/" + action); EngineHost.Step(2); }

    [Fact]
    public void MovesItemsBetweenChestAndInventory()
    {
        Open(new LightItem { name = "Log", quantity = 1 });
        Assert.True(Chest.TrunkCanvas.activeSelf);
        Assert.Equal(new[] { "5", "2" }, Labels(Chest.TrunkContentArea));

        var log = new StringWriter(); var output = Console.Out; Console.SetOut(log);
        Key("TransferOne"); // one loaf out
        Key("Switch");
        Key("TransferAll"); // the log in, onto the chest's logs
        Console.SetOut(output);
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.Equal((1, 0), (Street.Items.GetItemQuantity("Bread"), Street.Items.GetItemQuantity("Log")));
        Assert.Equal(new[] { "4", "3" }, Labels(Chest.TrunkContentArea));
        Assert.Equal(new[] { "1" }, Labels(Chest.InventoryContentArea));
        Assert.Equal(("10 / 20", "29 / 30"), (Chest.SpaceInTrunkText.text, Chest.SpaceInInventoryText.text));
        Assert.Matches("^1 x .+ moved$", Assert.Single(Street.Notifications())); // shown one at a time

        Key("Close");
        Assert.False(Chest.TrunkCanvas.activeSelf);
        InputSystemDriver.Tap("Marker/Interact"); // the prompt stays on after closing
        EngineHost.Step(2);
        Assert.True(Chest.TrunkCanvas.activeSelf);
    }

    // The move buttons weigh the selected chest item against the inventory's free space.
    [Fact]
    public void MoveButtonsFollowTheInventorysFreeSpace()
    {
        Open(new LightItem { name = "Log", quantity = 14 }); // 2 free; the five loaves are selected
        Assert.Equal((true, false), (Chest.MoveOneToInventoryButton.interactable, Chest.MoveAllToInventoryButton.interactable));
        Chest.MoveOneToInventoryButton.onClick.Invoke();
        EngineHost.Step(2);
        Assert.Equal(1, Street.Items.GetItemQuantity("Bread"));
        Assert.Equal(new[] { "4", "2" }, Labels(Chest.TrunkContentArea));
    }

    // A transfer key moves the chest item last clicked, the one whose space it weighed.
    [Fact]
    public void TheKeyMovesTheClickedItem()
    {
        Open(new LightItem { name = "Log", quantity = 14 }); // 2 free: one log fits, the loaves are selected
        Chest.TrunkContentArea.GetComponentsInChildren<Toggle>()[1].isOn = true; // a click on the logs
        Key("TransferOne");
        Assert.Equal((0, 15), (Street.Items.GetItemQuantity("Bread"), Street.Items.GetItemQuantity("Log")));
        Assert.Equal(new[] { "5", "1" }, Labels(Chest.TrunkContentArea));
    }

    // An item emptied by a click on its move button leaves the chest; the others keep their labels.
    [Fact]
    public void AnItemEmptiedByAClickLeavesTheChest()
    {
        Open();
        Chest.TrunkContentArea.GetComponentsInChildren<Toggle>()[1].isOn = true; // the logs
        Chest.MoveAllToInventoryButton.onClick.Invoke();
        EngineHost.Step(2);
        Assert.Equal(2, Street.Items.GetItemQuantity("Log"));
        Assert.Equal(new[] { "5" }, Labels(Chest.TrunkContentArea));
        Assert.Single(Chest.TrunkItems);
    }

    // Part of an inventory item moved by a click rewrites that item's label.
    [Fact]
    public void PartOfAClickedInventoryItemIsRelabelled()
    {
        Open(new LightItem { name = "Log", quantity = 1 }, new LightItem { name = "Apple", quantity = 3 });
        Key("Switch"); // the log is selected
        Chest.InventoryContentArea.GetComponentsInChildren<Toggle>()[1].isOn = true; // the apples
        Chest.MoveOneToTrunkButton.onClick.Invoke();
        EngineHost.Step(2);
        Assert.Equal(new[] { "1", "2" }, Labels(Chest.InventoryContentArea));
    }

    // A last entry of none, after a full row of six, builds no row again: one toggle an item.
    [Fact]
    public void AnEmptyLastEntryAddsNoRow()
    {
        Street.Build();
        Chest.TrunkItems = new[] { "Bread", "Toast", "Apple", "Log", "Stone", "Axe" }.Select(n => new LightItem { name = n, quantity = 1 }).ToList();
        Chest.TrunkItems.Add(new LightItem { name = "Work Permit", quantity = 0 });
        Street.WalkTo(40);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Run(0.6f);
        Assert.Equal(6, Labels(Chest.TrunkContentArea).Length);
    }
}
