using System.Linq;
using Pathfinding;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static SmallScene;

// J38: gifts on the church table draw believers to the sermon, who donate when it ends.
public class SermonTests : EngineTest
{
    [Fact]
    public void CakesOnTheGiftTableDrawBelieversWhoDonate()
    {
        PlayerController player = null;
        GiftTableManager table = null;
        GameObject peopleSpawner = null;
        EngineHost.Build(() =>
        {
            player = Player(0, new LightItem { name = "Cake", quantity = 2 });
            table = Add<GiftTableManager>("GiftTable");
            table.GiftTableCanvas = Obj("GiftTableCanvas", null, false);
            table.SelectionIndicators = new() { Obj("CakeRow", table.GiftTableCanvas), Obj("JuiceRow", table.GiftTableCanvas) };
            table.CakeText = Txt("Cakes", table.GiftTableCanvas);
            table.JuiceText = Txt("Juice", table.GiftTableCanvas);
            table.CakeObjects = Enumerable.Range(0, 3).Select(i => Obj("Cake" + i, table.gameObject, false)).ToArray();
            table.JuiceObjects = new[] { Obj("Juice0", table.gameObject, false) };

            var odds = Add<ChurchProbabilityTracker>("ChurchProbability");
            odds.PeopleToSpawn = 2; odds.MaxPeopleToSpawn = 10;
            var church = Add<CastleUpdater>("Church");
            church.gameObject.AddComponent<SpriteRenderer>();
            var entry = Add<ExitAndEnterManager>("ChurchEntry");
            entry.transform.position = new Vector3(0, 2, 0);
            entry.HasExitPoint = true;
            entry.ExitPoint = Obj("ChurchInside").transform;
            entry.ExitPoint.position = new Vector3(30, 0, 0);

            var believer = Prefab("Believer");
            believer.AddComponent<BoxCollider2D>();
            var walker = believer.AddComponent<CharacterController>();
            walker.animator = believer.AddComponent<Animator>();
            walker.aIPath = believer.AddComponent<AIPath>();
            walker.aIDestinationSetter = believer.AddComponent<AIDestinationSetter>();
            believer.AddComponent<SermonBeliever>().animator = walker.animator;

            peopleSpawner = Obj("PeopleSpawner", null, false);
            var spawner = peopleSpawner.AddComponent<SermonPeopleSpawner>();
            spawner.PeoplePrefabs = new[] { believer };
            spawner.TimeToWaitForEachSpawn = 1;
            spawner.Destination = Obj("Seats").transform;
            spawner.Destination.position = new Vector3(30, 6, 0);
            spawner.churchEntry = entry;
            spawner.ChurchUpdater = church;
        });
        EngineHost.Step();

        table.GiftTableCanvas.SetActive(true); // the table's marker
        EngineHost.Step();
        InputSystemDriver.Tap("GiftTableManager/Interact");
        InputSystemDriver.Tap("GiftTableManager/Interact");
        InputSystemDriver.Tap("GiftTableManager/Close");
        Assert.Equal("2", table.CakeText.text);
        Assert.Equal(2, table.CakeObjects.Count(c => c.activeSelf));
        Assert.False(player.GetComponent<ItemManager>().hasItem("Cake"));
        Assert.False(table.GiftTableCanvas.activeSelf);

        peopleSpawner.SetActive(true); // SermonStarter starts the sermon
        EngineHost.Run(25f);
        // 2 base believers, and 2 to 5 for each cake.
        Assert.InRange(Object.FindObjectsOfType<SermonBeliever>().Length, 6, 12);

        peopleSpawner.GetComponent<SermonPeopleSpawner>().StopSermon();
        EngineHost.Run(9f);
        Assert.True(player.Money > 0);
        Assert.Equal("$" + player.Money, Find<StatsManager>().MoneyText.text);
        Assert.StartsWith("You received $", Notifications()[0]);

        EngineHost.Run(2f);
        Assert.Equal("0", table.CakeText.text);
        Assert.Equal(0, table.CakeObjects.Count(c => c.activeSelf));
    }
}
