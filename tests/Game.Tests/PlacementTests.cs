using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static SmallScene;

// J27 build and delete on the grid.
public class PlacementTests : EngineTest
{
    PlayerController player;
    GameObject workbench;
    PlacementTable table;
    Placement grid;
    Sprite insufficient;
    AudioClip free, unfree;

    // A workbench marker opening a table with one recipe, a 2x1 bench (1 Stone, 2 Log), built on an
    // 8x6 grid whose middle cell is (4,3).
    void Build(string pile, params LightItem[] items)
    {
        EngineHost.Build(() =>
        {
            player = Player(0, items);
            insufficient = new Sprite(); free = new AudioClip(); unfree = new AudioClip();
            var cam = Obj("FarmingCamera");
            cam.AddComponent<CinemachineVirtualCamera>(); cam.AddComponent<CinemachineFramingTransposer>();
            cam.AddComponent<FarmingCameraManager>();
            var timber = Obj("TimberStockPile");
            timber.AddComponent<SpriteRenderer>();
            timber.AddComponent<ItemManager>().items = new List<LightItem> { new LightItem { name = "Log", quantity = 5 } };
            var t = timber.AddComponent<TimberStockPileManager>(); t.TotalLogs = 5; t.LogSprites = new Sprite[6];

            var tile = Prefab("Tile");
            tile.AddComponent<SpriteRenderer>();
            tile.AddComponent<PlacementTileBehaviour>();
            var bench = Prefab("BenchCursor");
            bench.AddComponent<AudioSource>();
            var cursor = bench.AddComponent<PlacementObject>();
            cursor.PlacementObjectName = "Bench"; cursor.isNotGarden = true;
            cursor.PlacementObjectWidth = 2; cursor.PlacementObjectHeight = 1;
            cursor.PlacementObjectTilePrefab = tile;
            cursor.PlacementObjectPrefabs = new List<GameObject> { Prefab("Bench") };
            cursor.RotationIndicator = Prefab("Rotate"); cursor.PlacementIndicator = Prefab("Place"); cursor.MoveIndicator = Prefab("Move");
            cursor.AvailablePlacementAudioClip = free; cursor.UnAvailablePlacementAudioClip = unfree;
            grid = Add<Placement>("Grid");
            grid.TotalX = 8; grid.TotalY = 6; grid.TilePrefab = tile;
            grid.PlacementObjects = new[] { bench };
            grid.builtGameObjects = new List<BuiltGameObject>();
            grid.DeleteIndicatorPrefab = Prefab("DeleteIndicator"); grid.PuffSmokePrefab = Prefab("Puff");

            workbench = Obj("Workbench");
            workbench.AddComponent<MarkerHandler>();
            table = Obj("PlacementTable", workbench, false).AddComponent<PlacementTable>();
            workbench.GetComponent<MarkerHandler>().GameObjectToBeEnabled = table.gameObject;
            table.gameObject.AddComponent<AudioSource>();
            table.PlacementTableId = 1; table.placement = grid.gameObject; table.OtherObjectName = pile;
            table.UnsufficientSprite = insufficient;
            table.placementTableRecepies = new List<PlacementTableRecepie> { new PlacementTableRecepie
            {
                RecepieName = "Bench", Description = "A bench.", isVisible = true,
                recepieItems = new List<RecepieItem> { new RecepieItem { ItemName = "Stone", ItemQuantity = 1 }, new RecepieItem { ItemName = "Log", ItemQuantity = 2 } },
            } };
            table.PlacementCanvas = Obj("PlacementCanvas", null, false);
            table.ContentContainer = Obj("Content", table.PlacementCanvas);
            table.ContentDescConstainer = Obj("Desc", table.PlacementCanvas);
            table.DescriptionText = Txt("Description", table.PlacementCanvas);
            table.ItemImage = Add<Image>("ItemImage", table.PlacementCanvas);
            var row = Prefab("Row");
            row.AddComponent<Image>();
            var panel = row.AddComponent<PlacementItemPanel>();
            panel.ItemText = Txt("Name", row); panel.ArrowImage = Obj("Arrow", row, false);
            panel.placementItemContainers = new List<PlacementItemContainer>();
            for (int i = 0; i < 3; i++) panel.placementItemContainers.Add(new PlacementItemContainer { itemImage = Add<Image>("Icon", row), QuantityText = Txt("Qty", row) });
            table.ItemPanelPrefab = row;
            var desc = Prefab("DescRow");
            desc.AddComponent<Image>();
            var d = desc.AddComponent<CraftingDescPanel>();
            d.ItemImage = Add<Image>("Icon", desc); d.ItemName = Txt("Name", desc); d.ItemQuantity = Txt("Qty", desc);
            table.ItemDescPrefab = desc;
        });
        EngineHost.Step(1);
    }

    // The player walks up to the workbench and taps interact.
    void OpenTable()
    {
        workbench.SendMessage("OnTriggerEnter2D", player.GetComponent<BoxCollider2D>());
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
    }

    int Has(string item) => player.GetComponent<ItemManager>().GetItemQuantity(item);
    bool Free(int x, int y) => grid.IsGridEmptyForThisItem(x, y, 1, 1);

    [Fact]
    public void BenchIsBuiltAndDeletedOnTheGrid()
    {
        Build("", new LightItem { name = "Log", quantity = 5 }, new LightItem { name = "Stone", quantity = 2 });
        OpenTable();
        Assert.True(table.PlacementCanvas.activeSelf);

        InputSystemDriver.Tap("PlacementTable/ShowPlacementTiles");
        EngineHost.Step(2);
        InputSystemDriver.Tap("PlacementObject/Place");
        EngineHost.Run(1.2f);

        Assert.Equal(3, Has("Log"));
        Assert.Equal(1, Has("Stone"));
        Assert.False(Free(4, 3)); Assert.False(Free(5, 3)); Assert.True(Free(6, 3));
        Assert.Single(grid.builtGameObjects);
        Assert.Contains("Bench placed.", Notifications());

        OpenTable();
        InputSystemDriver.Tap("PlacementTable/ShowDeleteTiles");
        EngineHost.Step(1);
        InputSystemDriver.Tap("PlacementObjectDelete/Delete");
        EngineHost.Run(1.2f);

        Assert.Empty(grid.builtGameObjects);
        Assert.True(Free(4, 3)); Assert.True(Free(5, 3));
        Assert.Equal(3, Has("Log")); // deleting the last object does not charge the bench again
        Assert.Equal(1, Has("Stone"));
    }

    // Logs come from the linked stockpile: they stand in for the player's logs only, and are taken
    // from the pile alone.
    [Fact]
    public void TimberStockPileSuppliesOnlyTheLogs()
    {
        Build("TimberStockPile");
        var pile = Find<TimberStockPileManager>();
        OpenTable();
        var row = table.ContentContainer.transform.GetChild(0).GetComponent<Image>();
        Assert.Same(insufficient, row.sprite);
        InputSystemDriver.Tap("PlacementTable/ShowPlacementTiles");
        EngineHost.Step(2);
        Assert.True(table.PlacementCanvas.activeSelf);
        Assert.Null(Find<PlacementObject>());

        InputSystemDriver.Tap("PlacementTable/Close");
        player.GetComponent<ItemManager>().items = new List<LightItem> { new LightItem { name = "Log", quantity = 1 }, new LightItem { name = "Stone", quantity = 1 } };
        EngineHost.Step(1);
        OpenTable();
        InputSystemDriver.Tap("PlacementTable/ShowPlacementTiles");
        EngineHost.Step(2);
        InputSystemDriver.Tap("PlacementObject/Place");
        EngineHost.Run(1.2f);

        Assert.False(Free(4, 3));
        Assert.Equal(3, pile.TotalLogs);
        Assert.Equal(1, Has("Log"));
        Assert.Equal(0, Has("Stone"));
    }

    // A prop lying on a grid cell blocks that cell; the cursor sounds blocked over it and free elsewhere.
    [Fact]
    public void PropOnACellBlocksTheCursorThere()
    {
        Build("", new LightItem { name = "Log", quantity = 2 }, new LightItem { name = "Stone", quantity = 1 });
        var prop = Obj("Rock");
        prop.tag = "Prop";
        var rock = prop.AddComponent<BoxCollider2D>();
        foreach (PlacementTileBehaviour tile in Object.FindObjectsOfType<PlacementTileBehaviour>())
            if (tile.transform.position == new Vector3(3f, 1.5f, 0)) tile.SendMessage("OnTriggerEnter2D", rock);
        Assert.False(Free(6, 3));
        Assert.True(Free(0, 0));

        OpenTable();
        InputSystemDriver.Tap("PlacementTable/ShowPlacementTiles");
        EngineHost.Step(2);
        var cursor = Find<PlacementObject>().GetComponent<AudioSource>();
        InputSystemDriver.Move("PlacementObject/Select", new Vector2(1, 0));
        Assert.Same(unfree, cursor.clip);
        InputSystemDriver.Tap("PlacementObject/Place");
        EngineHost.Step(1);
        Assert.Empty(grid.builtGameObjects);

        InputSystemDriver.Move("PlacementObject/Select", new Vector2(0, 1));
        Assert.Same(free, cursor.clip);
        InputSystemDriver.Tap("PlacementObject/Place");
        EngineHost.Run(1.2f);
        Assert.False(Free(5, 4)); Assert.False(Free(6, 4));
    }
}
