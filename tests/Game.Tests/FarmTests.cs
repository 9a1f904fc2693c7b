using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// J32 chickens and eggs, J37 the food stall: the city's coop and stall (CityWork).
public class FarmTests : EngineTest
{
    static void BuildCity() => EngineHost.Build(() => { Scenes.CityCore(); CityWork.Build(); });

    [Fact]
    public void CoopSpawnsChickensThatLayEggs()
    {
        BuildCity();
        EngineHost.Run(60.5f);

        Assert.Equal(2, Object.FindObjectsOfType<ChickenManager>().Length);
        Assert.Equal(2, Find<EggSpawner>().EggCount);
        Assert.Equal(new[] { "A chicken laid an egg." }, Shown());
    }

    [Fact]
    public void FoodStallUsesTheItemsAndDropsThePlanetaryStone()
    {
        BuildCity();
        PlayerController player = Scenes.Player;
        FoodStallManager stall = Find<FoodStallTracker>().foodStallManager;
        GameObject npc = stall.NPCsToShow[0];
        player.GetComponent<ItemManager>().items.Find(i => i.name == "Brocula").quantity = 3;
        player.transform.position = stall.transform.position; // walked to the stall's marker
        EngineHost.Step();
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        Assert.Equal("3 / 2", stall.ContentContainer.GetComponentInChildren<UpgradeItemDescPanelManager>().ItemQuantity.text);
        InputSystemDriver.Tap("StallDeposit/Interact");
        EngineHost.Run(2f);

        Assert.False(stall.MeteorCratorDepositCanvas.activeSelf);
        Assert.Equal(1, player.GetComponent<ItemManager>().GetItemQuantity("Brocula"));
        Assert.Equal(new[] { "2 x Brocula delivered" }, Shown());
        Assert.True(npc.activeSelf);
        Assert.False(player.gameObject.activeSelf);

        EngineHost.Run(22f);
        Assert.Equal(1, player.GetComponent<ItemManager>().GetItemQuantity("Planetary Stone")); // dropped, picked up
        Assert.True(player.gameObject.activeSelf);
        Assert.False(npc.activeSelf);
        Assert.False(stall.gameObject.activeSelf);
        Assert.Equal(1, stall.NumTimesWorked);

        // Once a day: walking back onto its marker the same day, it stays closed.
        player.transform.position = Vector3.zero;
        EngineHost.Step();
        player.transform.position = stall.transform.position;
        EngineHost.Step();
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        Assert.False(stall.gameObject.activeSelf);
        Assert.Equal("The food stall is done for today.", Find<BatNotificationManager>().NotificationText.text);
        Assert.False(player.isShowingDialog);
    }
}
