using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static SmallScene;

// J21 crafting at a station: the shared crafting canvas, a workbench with its marker and recipes.
public class CraftTests : EngineTest
{
    PlayerController player;
    CraftingInitiator bench;
    GameObject station, fuel;

    void Build(bool furnace, params LightItem[] inventory)
    {
        EngineHost.Build(() =>
        {
            player = Player(0, inventory);
            var loss = Find<StatsManager>().StaminaLossPrefab = Prefab("StaminaLoss");
            loss.AddComponent<StaminaLossManager>().text = loss.AddComponent<Text>();

            var ui = Obj("CraftingUI");
            ui.AddComponent<CraftingInitiatorOriginal>();
            var shared = ui.AddComponent<CraftingInitiator>();
            shared.isOriginal = true;
            shared.CraftingCanvas = Obj("CraftingCanvas", null, false);
            shared.CraftingCanvasName = Txt("Title", shared.CraftingCanvas);
            shared.contentArea = Obj("Recipes", shared.CraftingCanvas);
            shared.ProgressBarCanvas = Obj("ProgressBars");
            shared.scroll = Add<ScrollRect>("Scroll", shared.CraftingCanvas);
            shared.scroll.content = (RectTransform)shared.contentArea.transform;
            shared.PageNumPanel = Obj("Pages", shared.CraftingCanvas); shared.PageNumText = Txt("PageNum", shared.PageNumPanel);
            var desc = shared.craftinngItemListPanelManager = Add<CraftinngItemListPanelManager>("Desc", shared.CraftingCanvas);
            desc.ItemName = Txt("ItemName", desc.gameObject); desc.ItemImage = Add<Image>("ItemImage", desc.gameObject);
            desc.ContentArea = Obj("Ingredients", desc.gameObject);
            var line = desc.CraftingDescPanelPrefab = Prefab("Ingredient");
            line.AddComponent<Image>();
            var dp = line.AddComponent<CraftingDescPanel>();
            dp.ItemImage = Add<Image>("Icon", line); dp.ItemName = Txt("Name", line); dp.ItemQuantity = Txt("Quantity", line);

            station = Obj("Workbench");
            station.AddComponent<BoxCollider2D>();
            var marker = station.AddComponent<MarkerHandler>();
            station.AddComponent<CraftingParent>();
            var crafter = Obj("Crafter", station);
            crafter.AddComponent<AudioSource>();
            bench = crafter.AddComponent<CraftingInitiator>();
            bench.CraftingInitiatorName = "Workbench";
            var panel = bench.RecepiePanelPrefab = Prefab("RecipePanel");
            var rp = panel.AddComponent<CraftingRecepePanel>();
            rp.recepieImage = Add<Image>("Icon", panel); rp.CraftingItemBackground = Add<Image>("Background", panel);
            rp.recepieText = Txt("Name", panel); rp.countText = Txt("Count", panel); rp.addButton = Obj("Add", panel, false);
            var bar = bench.ProgressBarSliderPrefab = Prefab("ProgressBar");
            var progress = bar.AddComponent<CraftingProgress>();
            progress.slider = Add<Slider>("Slider", bar); progress.image = Add<Image>("Image", bar);
            bench.ProgressBarSliderLocation = crafter.transform;
            var salad = Prefab("Salad");
            salad.AddComponent<PickableItem>().item = new LightItem { name = "Salad", quantity = 1 };
            bench.recepies = new List<Recepie>
            {
                new Recepie { RecepieName = "Soup", TimeToCook = 1, recepieItems = new[] { new RecepieItem { ItemName = "Cake", ItemQuantity = 5 } }, extractedSkillPoints = new List<ExtractedSkillPoints>() },
                new Recepie { RecepieName = "Salad", TimeToCook = 1, RecepieQuantity = 3, RecepiePrefab = salad, recepieItems = new[] { new RecepieItem { ItemName = "Brocula", ItemQuantity = 2 } }, extractedSkillPoints = new List<ExtractedSkillPoints>() },
            };
            var preinit = Obj("Preinit", station, false);
            preinit.AddComponent<CraftingPreinit>().CraftingInitorObject = bench;
            bench.CraftingPreinitObject = preinit;
            marker.GameObjectToBeEnabled = preinit;
            if (!furnace) return;
            bench.doesNeedFuel = bench.isAutonomous = true;
            bench.fuels = new List<Fuel> { new Fuel { FuelName = "Cake", FuelBurnTime = 10 }, new Fuel { FuelName = "Brocula", FuelBurnTime = 5 } };
            bench.FireProgressBarSliderPrefab = bar; bench.FireProgressBarSliderLocation = crafter.transform;
            bench.SpriteRenderOfObject = crafter.AddComponent<SpriteRenderer>();
            fuel = Obj("Fuel", station, false);
            fuel.AddComponent<FuelManager>().craftingInitiator = bench;
        });
        EngineHost.Step();
        station.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
    }

    static int Spawned(string name) => Object.FindObjectsOfType<PickableItem>().Count(p => p.name == name + "(Clone)");

    [Fact]
    public void CraftsAQueuedRecipeWhileTheKeyIsHeld()
    {
        Build(false, new LightItem { name = "Brocula", quantity = 4 });
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        var rows = bench.contentArea.GetComponentsInChildren<CraftingRecepePanel>();
        Assert.Equal(new[] { "Salad" }, rows.Select(r => r.recipieName)); // the soup was never makeable: hidden

        InputSystemDriver.Tap("Crafting/AddToCraft");
        Assert.Equal("X 3", rows[0].countText.text);
        Assert.Equal(2, player.GetComponent<ItemManager>().GetItemQuantity("Brocula"));
        InputSystemDriver.Tap("Crafting/Close");
        EngineHost.Step();
        Assert.False(bench.CraftingCanvas.activeSelf);

        InputSystemDriver.Press("Crafting/Craft");
        EngineHost.Run(1.1f);
        InputSystemDriver.Release("Crafting/Craft");
        EngineHost.Run(0.5f);
        Assert.Equal(3, Spawned("Salad"));
        Assert.True(player.Stamina < 200);
    }

    // In fuel mode the rows are the fuels: adding one burns one unit and counts one.
    [Fact]
    public void FuelModeAddsTheSelectedFuel()
    {
        Build(true, new LightItem { name = "Brocula", quantity = 4 });
        fuel.SetActive(true); // its marker's hold
        EngineHost.Step();
        InputSystemDriver.Move("Crafting/Select", new Vector2(0, -1)); // down to the second fuel
        InputSystemDriver.Move("Crafting/Select", Vector2.zero);
        InputSystemDriver.Tap("Crafting/AddToCraft");
        var rows = bench.contentArea.GetComponentsInChildren<CraftingRecepePanel>();
        Assert.Equal(("Brocula", "X 1"), (rows[1].recipieName, rows[1].countText.text));
        Assert.Equal(3, player.GetComponent<ItemManager>().GetItemQuantity("Brocula"));
        Assert.Equal(5f, bench.fuelTime);
    }
}
