using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;
using static CityShops;

// The stove (x 30): recipes from its marker, fuels from its fire box's hold (x 33).
public class CraftTests : EngineTest
{
    // The player walks up to the station at x and taps interact: its recipes.
    static void Open(float x)
    {
        Street.WalkTo(x);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
    }

    // Two AllCanvas/Close presses within 2 s force the station open at x shut.
    static void ForceCloseAt(float x)
    {
        Open(x);
        Assert.True(Stove.CraftingCanvas.activeSelf);
        InputSystemDriver.Tap("AllCanvas/Close");
        InputSystemDriver.Tap("AllCanvas/Close");
        Assert.False(Stove.CraftingCanvas.activeSelf);
    }

    [Fact]
    public void CraftsAQueuedRecipeWhileTheKeyIsHeld()
    {
        Street.Build();
        Stove.isAutonomous = false; // worked by hand, not by its fire
        Street.Give(new LightItem { name = "Bread", quantity = 4 });
        Street.WalkTo(30);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        var rows = Stove.contentArea.GetComponentsInChildren<CraftingRecepePanel>();
        Assert.Equal(new[] { "Toast" }, rows.Select(r => r.recipieName)); // the pie was never makeable: hidden

        InputSystemDriver.Tap("Crafting/AddToCraft");
        Assert.Equal("X 3", rows[0].countText.text);
        Assert.Equal(2, Street.Items.GetItemQuantity("Bread"));
        InputSystemDriver.Tap("Crafting/Close");
        EngineHost.Step();
        Assert.False(Stove.CraftingCanvas.activeSelf);

        InputSystemDriver.Press("Crafting/Craft");
        EngineHost.Run(1.1f);
        InputSystemDriver.Release("Crafting/Craft");
        EngineHost.Run(1f);
        Assert.Equal(3, Street.Items.GetItemQuantity("Toast")); // dropped beside the player, picked up
        Assert.True(Scenes.Player.Stamina < 200);
    }

    // In fuel mode the rows are the fuels: adding one burns one unit and counts one.
    [Fact]
    public void FuelModeAddsTheSelectedFuel()
    {
        Street.Build();
        Street.WalkTo(33);
        InputSystemDriver.Press("Marker/Interact"); // the fire box's hold
        EngineHost.Run(1.2f);
        InputSystemDriver.Release("Marker/Interact");
        EngineHost.Step(2);
        InputSystemDriver.Move("Crafting/Select", new Vector2(0, -1)); // down to the second fuel
        InputSystemDriver.Move("Crafting/Select", Vector2.zero);
        InputSystemDriver.Tap("Crafting/AddToCraft");
        var rows = Stove.contentArea.GetComponentsInChildren<CraftingRecepePanel>();
        Assert.Equal(("Apple", "X 1"), (rows[1].recipieName, rows[1].countText.text));
        Assert.Equal(2, Street.Items.GetItemQuantity("Apple"));
        Assert.Equal(5f, Stove.fuelTime);
    }

    // With nothing makeable the list is empty: adding queues nothing.
    [Fact]
    public void AddingOnAnEmptyListDoesNothing()
    {
        Street.Build();
        Open(30);
        Assert.Empty(Stove.contentArea.GetComponentsInChildren<CraftingRecepePanel>());
        InputSystemDriver.Tap("Crafting/AddToCraft");
        Assert.Empty(Stove.GetCraftingRecepies());
    }

    // One recipe a page: each page's row counts what was added on that page.
    [Fact]
    public void EachPageCountsItsOwnRows()
    {
        Street.Build();
        Stove.isMultiPage = true; Stove.ItemsPerPage = 1; Stove.recepies[0].RecepieQuantity = 1;
        Street.Give(new LightItem { name = "Bread", quantity = 2 }, new LightItem { name = "Apple", quantity = 5 });
        Open(30);
        InputSystemDriver.Move("Crafting/Select", new Vector2(1, 0)); // the toast's page
        InputSystemDriver.Move("Crafting/Select", Vector2.zero);
        InputSystemDriver.Tap("Crafting/AddToCraft");
        InputSystemDriver.Move("Crafting/Select", new Vector2(-1, 0)); // back to the pie
        InputSystemDriver.Move("Crafting/Select", Vector2.zero);
        EngineHost.Step();
        InputSystemDriver.Tap("Crafting/AddToCraft");
        var row = Stove.contentArea.GetComponentInChildren<CraftingRecepePanel>();
        Assert.Equal(("Pie", "X 1"), (row.recipieName, row.countText.text));
    }

    [Fact]
    public void ForceCloseShutsTheOpenStation()
    {
        Street.Build();
        ForceCloseAt(30);
    }

    // A station destroyed (as a built one deleted) no longer hears force close; the open one still shuts.
    [Fact]
    public void ForceCloseSkipsADestroyedStation()
    {
        CraftingInitiator gone = null;
        EngineHost.Build(() => { Scenes.CityCore(); CityShops.Build(); gone = Stove; StoveStation(36); });
        EngineHost.Step();
        Object.Destroy(gone.transform.parent.gameObject);
        ForceCloseAt(36);
    }

    // With the street loaded again (as after the title), presses 3 s apart leave the station open.
    [Fact]
    public void ForceCloseOnAReloadedStreetNeedsQuickPresses()
    {
        EngineHost.RegisterScene(0, "Street", () => { Scenes.CityCore(); CityShops.Build(); });
        for (int i = 0; i < 2; i++) { SceneManager.LoadScene(0); EngineHost.Step(2); }
        Street.WalkTo(30);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        InputSystemDriver.Tap("AllCanvas/Close");
        EngineHost.Run(3);
        InputSystemDriver.Tap("AllCanvas/Close");
        Assert.True(Stove.CraftingCanvas.activeSelf);
    }
}
