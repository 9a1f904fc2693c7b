using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static CityShops;

// Build and delete on the grid beside the workbench (x 50): one recipe, a 2x1 bench (1 Stone,
// 2 Log), on an 8x6 grid whose middle cell is (4,3).
public class PlacementTests : EngineTest
{
    // The player walks up to the workbench and taps interact.
    static void OpenTable()
    {
        Street.WalkTo(50);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
    }

    // Closed, the bag now holding these items, and opened again.
    static void Reopen(params LightItem[] items)
    {
        InputSystemDriver.Tap("PlacementTable/Close");
        Street.Give(items);
        EngineHost.Step(1);
        OpenTable();
    }

    // The grid's tiles, then the bench placed where the cursor starts (the middle cell).
    static void PlaceBench()
    {
        InputSystemDriver.Tap("PlacementTable/ShowPlacementTiles");
        EngineHost.Step(2);
        InputSystemDriver.Tap("PlacementObject/Place");
        EngineHost.Run(1.2f);
    }

    static int Has(string item) => Street.Items.GetItemQuantity(item);
    static bool Free(int x, int y) => Grid.IsGridEmptyForThisItem(x, y, 1, 1);

    [Fact]
    public void BenchIsBuiltAndDeletedOnTheGrid()
    {
        Street.Build();
        Street.Give(new LightItem { name = "Log", quantity = 5 }, new LightItem { name = "Stone", quantity = 2 });
        OpenTable();
        Assert.True(Table.PlacementCanvas.activeSelf);

        PlaceBench();

        Assert.Equal(3, Has("Log"));
        Assert.Equal(1, Has("Stone"));
        Assert.False(Free(4, 3)); Assert.False(Free(5, 3)); Assert.True(Free(6, 3));
        Assert.Single(Grid.builtGameObjects);
        Assert.Contains("Bench placed.", Street.Notifications());

        InputSystemDriver.Tap("Marker/Interact"); // the table opens again where the player stands
        EngineHost.Step(2);
        Assert.True(Table.PlacementCanvas.activeSelf);
        InputSystemDriver.Tap("PlacementTable/ShowDeleteTiles");
        EngineHost.Step(1);
        InputSystemDriver.Tap("PlacementObjectDelete/Close"); // leaving delete mode, the table opens again
        EngineHost.Run(0.6f);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        Assert.True(Table.PlacementCanvas.activeSelf);
        InputSystemDriver.Tap("PlacementTable/ShowDeleteTiles");
        EngineHost.Step(1);
        InputSystemDriver.Tap("PlacementObjectDelete/Delete");
        EngineHost.Run(1.2f);

        Assert.Empty(Grid.builtGameObjects);
        Assert.True(Free(4, 3)); Assert.True(Free(5, 3));
        Assert.Equal(3, Has("Log")); // deleting the last object does not charge the bench again
        Assert.Equal(1, Has("Stone"));
    }

    // Logs come from the linked stockpile: they stand in for the player's logs only, and are taken
    // from the pile alone.
    [Fact]
    public void TimberStockPileSuppliesOnlyTheLogs()
    {
        Street.Build();
        Street.Give();
        Table.OtherObjectName = "TimberStockPile";
        var pile = Find<TimberStockPileManager>();
        pile.GetComponent<ItemManager>().items = new List<LightItem> { new LightItem { name = "Log", quantity = 5 } };
        pile.TotalLogs = 5;
        OpenTable();
        var row = Table.ContentContainer.transform.GetChild(0).GetComponent<Image>();
        Assert.Same(Table.UnsufficientSprite, row.sprite);
        InputSystemDriver.Tap("PlacementTable/ShowPlacementTiles");
        EngineHost.Step(2);
        Assert.True(Table.PlacementCanvas.activeSelf);
        Assert.Null(Find<PlacementObject>());

        Reopen(new LightItem { name = "Log", quantity = 1 }, new LightItem { name = "Stone", quantity = 1 });
        PlaceBench();

        Assert.False(Free(4, 3));
        Assert.Equal(3, pile.TotalLogs);
        Assert.Equal(1, Has("Log"));
        Assert.Equal(0, Has("Stone"));
    }

    // Stone comes from the linked stone pile alone: judged by it, and taken from it, not from the bag.
    [Fact]
    public void StoneStockPileSuppliesOnlyTheStone()
    {
        Street.Build();
        Street.Give(new LightItem { name = "Log", quantity = 2 });
        Table.OtherObjectName = "StoneStockPile";
        var pile = Find<StoneStockPileManager>();
        pile.GetComponent<ItemManager>().items = new List<LightItem> { new LightItem { name = "Stone", quantity = 2 } };
        pile.TotalStones = 2;
        OpenTable();
        var row = Table.ContentContainer.transform.GetChild(0).GetComponent<Image>();
        Assert.NotSame(Table.UnsufficientSprite, row.sprite);

        Reopen(new LightItem { name = "Log", quantity = 2 }, new LightItem { name = "Stone", quantity = 1 });
        PlaceBench();

        Assert.False(Free(4, 3));
        Assert.Equal(1, pile.TotalStones);
        Assert.Equal(0, Has("Log"));
        Assert.Equal(1, Has("Stone"));
    }

    // A prop lying on a grid cell blocks that cell; the cursor sounds blocked over it and free elsewhere.
    [Fact]
    public void PropOnACellBlocksTheCursorThere()
    {
        Street.Build();
        Street.Give(new LightItem { name = "Log", quantity = 2 }, new LightItem { name = "Stone", quantity = 1 });
        var prop = Scenes.Obj("Rock");
        prop.tag = "Prop";
        var rock = prop.AddComponent<BoxCollider2D>();
        foreach (PlacementTileBehaviour tile in Object.FindObjectsOfType<PlacementTileBehaviour>())
            if (tile.transform.position == Grid.transform.position + new Vector3(3f, 1.5f, 0)) tile.SendMessage("OnTriggerEnter2D", rock);
        Assert.False(Free(6, 3));
        Assert.True(Free(0, 0));

        OpenTable();
        InputSystemDriver.Tap("PlacementTable/ShowPlacementTiles");
        EngineHost.Step(2);
        var cursor = Find<PlacementObject>();
        var sound = cursor.GetComponent<AudioSource>();
        InputSystemDriver.Move("PlacementObject/Select", new Vector2(1, 0));
        Assert.Same(cursor.UnAvailablePlacementAudioClip, sound.clip);
        InputSystemDriver.Tap("PlacementObject/Place");
        EngineHost.Step(1);
        Assert.Empty(Grid.builtGameObjects);

        InputSystemDriver.Move("PlacementObject/Select", new Vector2(0, 1));
        Assert.Same(cursor.AvailablePlacementAudioClip, sound.clip);
        InputSystemDriver.Tap("PlacementObject/Place");
        EngineHost.Run(1.2f);
        Assert.False(Free(5, 4)); Assert.False(Free(6, 4));
    }
}
