using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static SmallScene;

// J32 chickens and eggs, J37 the food stall.
public class FarmTests : EngineTest
{
    [Fact]
    public void CoopSpawnsChickensThatLayEggs()
    {
        EggSpawner coop = null;
        EngineHost.Build(() =>
        {
            Player(0);
            var chicken = Prefab("Chicken");
            chicken.AddComponent<Animator>();
            chicken.AddComponent<CarryableItem>();
            var hen = chicken.AddComponent<ChickenManager>();
            hen.TimeToLayEggs = 30; hen.Speed = 1; hen.HeartObject = Obj("Heart", chicken, false);
            coop = Add<EggSpawner>("Coop");
            coop.ChickenPrefab = chicken;
            var spawner = Add<ChickenSpawner>("ChickenSpawner");
            spawner.NumChicken = 2; spawner.eggSpawner = coop;
        });

        EngineHost.Run(30.5f);

        Assert.Equal(2, Object.FindObjectsOfType<ChickenManager>().Length);
        Assert.Equal(2, coop.EggCount);
        Assert.Equal(new[] { "A chicken laid an egg." }, Notifications());
    }

    [Fact]
    public void FoodStallUsesTheItemsAndDropsThePlanetaryStone()
    {
        FoodStallManager stall = null;
        PlayerController player = null;
        GameObject npc = null;
        EngineHost.Build(() =>
        {
            player = Player(0, new LightItem { name = "Brocula", quantity = 3 });
            var cycle = Add<DayAndNightCycle>("DayAndNight");
            cycle.secondsToDayEnd = 300; cycle.light2D = Add<Light2D>("Light");
            Object.FindObjectOfType<StatsManager>().clockManager = Add<ClockManager>("Clock");
            stall = Obj("FoodStall", null, false).AddComponent<FoodStallManager>();
            cycle.foodStallManager = stall;
            Add<FoodStallTracker>("FoodStallTracker").foodStallManager = stall;
            stall.MeteorCratorDepositCanvas = Obj("StallCanvas", null, false);
            stall.ContentContainer = Obj("Content", stall.MeteorCratorDepositCanvas);
            stall.itemsToDeposit = new List<LightItem> { new LightItem { name = "Brocula", quantity = 2 } };
            var row = Prefab("ItemRow");
            row.AddComponent<Image>();
            var desc = row.AddComponent<UpgradeItemDescPanelManager>();
            desc.ItemName = Txt("Name", row); desc.ItemImage = Add<Image>("Icon", row); desc.ItemQuantity = Txt("Quantity", row);
            stall.ItemDescPanelPrefab = row;
            stall.spriteRenderer = stall.gameObject.AddComponent<SpriteRenderer>();
            stall.EmptyFoodStallSprite = new Sprite(); stall.FoodStallSpriteWithBrocula = new Sprite();
            stall.screenTransitionEffect = Transition(player);
            npc = Obj("StallCustomer", null, false);
            stall.NPCsToShow = new List<GameObject> { npc };
            stall.PlanetaryStonePrefab = Prefab("PlanetaryStone");
        });
        EngineHost.Step();

        stall.gameObject.SetActive(true); // the stall's marker
        EngineHost.Step();
        Assert.Equal("3 / 2", stall.ContentContainer.GetComponentInChildren<UpgradeItemDescPanelManager>().ItemQuantity.text);
        InputSystemDriver.Tap("StallDeposit/Interact");
        EngineHost.Run(2f);

        Assert.False(stall.MeteorCratorDepositCanvas.activeSelf);
        Assert.Equal(1, player.GetComponent<ItemManager>().GetItemQuantity("Brocula"));
        Assert.Equal(new[] { "2 x Brocula delivered" }, Notifications());
        Assert.True(npc.activeSelf);
        Assert.False(player.gameObject.activeSelf);

        EngineHost.Run(22f);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "PlanetaryStone(Clone)");
        Assert.True(player.gameObject.activeSelf);
        Assert.False(npc.activeSelf);
        Assert.False(stall.gameObject.activeSelf);
        Assert.Equal(1, stall.NumTimesWorked);
    }
}
