using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static CityShops;

// J26 the chest (x 40) with its marker and canvas: moving items both ways.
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
}
