using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// Chickens and eggs, the food stall: the city's coop and stall (CityWork).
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
    public void AChickenThrownOntoDryGroundLaysItsEggInHalfTheTime()
    {
        BuildCity();
        // The game's chickens are bodies with a round collider, to be picked up and thrown; the
        // other one pecks a few steps away.
        ChickenManager[] hens = Object.FindObjectsOfType<ChickenManager>();
        foreach (var hen in hens) { hen.gameObject.AddComponent<Rigidbody2D>(); hen.gameObject.AddComponent<CircleCollider2D>(); }
        hens[1].transform.position = hens[0].transform.position + new Vector3(5, 0, 0);
        EngineHost.Step();
        Scenes.Player.transform.position = hens[0].transform.position;
        EngineHost.Step(3);
        InputSystemDriver.Tap("CarryableItem/Carry");
        EngineHost.Run(0.6f);
        InputSystemDriver.Move("Player/Movement", new Vector2(-1, 0));
        EngineHost.Step(5);
        InputSystemDriver.Move("Player/Movement", Vector2.zero);
        InputSystemDriver.Tap("CarryableItem/Carry");
        EngineHost.Run(3); // it lands 2.5 s after the throw
        Assert.True(hens[0].HeartObject.activeSelf);
        EngineHost.Run(27); // 31 s in: the thrown one's egg; the other's comes at a minute
        Assert.Equal(1, Find<EggSpawner>().EggCount);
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

    // Once the stall's run has begun, its keys are not taken: a second Interact starts no second run,
    // and Close does not cut the run short with the player hidden.
    [Fact]
    public void FoodStallRunTakesNoSecondInteractNorClose()
    {
        BuildCity();
        PlayerController player = Scenes.Player;
        FoodStallManager stall = Find<FoodStallTracker>().foodStallManager;
        player.GetComponent<ItemManager>().items.Find(i => i.name == "Brocula").quantity = 4;
        player.transform.position = stall.transform.position;
        EngineHost.Step();
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        InputSystemDriver.Tap("StallDeposit/Interact");
        EngineHost.Run(0.5f);
        InputSystemDriver.Tap("StallDeposit/Interact");
        EngineHost.Run(2f);
        InputSystemDriver.Tap("StallDeposit/Close");
        EngineHost.Run(22f);

        Assert.Equal(2, player.GetComponent<ItemManager>().GetItemQuantity("Brocula"));
        Assert.Equal(1, player.GetComponent<ItemManager>().GetItemQuantity("Planetary Stone"));
        Assert.True(player.gameObject.activeSelf);
        Assert.False(stall.NPCsToShow[0].activeSelf);
        Assert.Equal(1, stall.NumTimesWorked);
    }
}
