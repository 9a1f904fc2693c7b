/*
 * Drives the church sermon end to end through simulated input and engine time: cakes on the gift
 * table, the pulpit hold, the believers the sermon spawns, and what they leave behind, which is
 * money, blood or a badge. It also checks the rule that allows one sermon, on its own day. Each
 * test rebuilds the city core with CityWork and CityGather, then fixes ChurchProbabilityTracker's
 * odds so the random outcome its assertions need is certain. Holds last 1.1 s, just past the
 * one-second interact hold. The longer runs are sized to the 20 s sermon and the delays after it.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// Gifts on the church table draw believers to the sermon, who donate when it ends (CityWork).
public class SermonTests : EngineTest
{
    [Fact]
    public void CakesOnTheGiftTableDrawBelieversWhoDonate()
    {
        // Every test builds this same scene, so the pulpit, the table and the believers come from
        // the same city setup.
        EngineHost.Build(() => { Scenes.CityCore(); CityWork.Build(); CityGather.Build(); });
        EngineHost.Step();
        PlayerController player = Scenes.Player;
        // Money starts at 0, so the later Money > 0 check can only pass through the believers'
        // donations.
        player.Money = 0;
        GiftTableManager table = Find<GiftTableManager>();
        var odds = Find<ChurchProbabilityTracker>();
        odds.BloodOfFaithSpawnProbability = odds.CakeProbability = 0; // every believer gives money

        // Standing on the table's marker is what lets Marker/Interact open the gift table canvas.
        player.transform.position = table.transform.position; // at the table's marker
        EngineHost.Step();
        InputSystemDriver.Tap("Marker/Interact");
        // Two steps let the canvas open before the Interact taps reach it.
        EngineHost.Step(2);
        // Each Interact puts one cake on the table, so two taps give the count of 2 below and
        // leave no Cake among the player's items.
        InputSystemDriver.Tap("GiftTableManager/Interact");
        InputSystemDriver.Tap("GiftTableManager/Interact");
        InputSystemDriver.Tap("GiftTableManager/Close");
        Assert.Equal("2", table.CakeText.text);
        Assert.Equal(2, table.CakeObjects.Count(c => c.activeSelf));
        Assert.False(player.GetComponent<ItemManager>().hasItem("Cake"));
        Assert.False(table.GiftTableCanvas.activeSelf);

        // On the sermon's day, holding Interact at the pulpit starts it; the preacher ends it after 20 s.
        player.transform.position = Find<SermonStarter>().transform.position;
        // One step lets the pulpit notice the player, which is when task 031 becomes visible.
        EngineHost.Step();
        // Single throws unless exactly one task has the id 031, so a missing or duplicated sermon
        // task fails here.
        var task = Find<TaskManager>().singleTasks.Single(t => t.id == "031");
        Assert.True(task.isVisible); // shown with the pulpit's prompt
        InputSystemDriver.Press("SermonStarter/Interact");
        // The 1.1 s hold passes the one-second threshold, so the release below comes after the
        // sermon has started.
        EngineHost.Run(1.1f);
        InputSystemDriver.Release("SermonStarter/Interact");
        // Believers are counted 15 s in, while the 20 s sermon is still running.
        EngineHost.Run(15f);
        // 2 base believers, and 2 to 5 for each cake.
        Assert.InRange(Object.FindObjectsOfType<SermonBeliever>().Length, 6, 12);

        // 15 + 5 s reaches the sermon's end, and the 9 s after that give the believers time to
        // donate.
        EngineHost.Run(5f + 9f);
        Assert.True(player.Money > 0);
        // The stats text must match the new amount exactly, with a "$" in front.
        Assert.Equal("$" + player.Money, Find<StatsManager>().MoneyText.text);
        Assert.StartsWith("You received $", Shown()[0]);
        Assert.True(task.isDone);

        // Two more seconds and the table is empty again: the sermon used up the cakes.
        EngineHost.Run(2f);
        Assert.Equal("0", table.CakeText.text);
        Assert.Equal(0, table.CakeObjects.Count(c => c.activeSelf));
    }

    [Fact]
    public void AfterTheAltarsUpgradeTheSermonDrawsABelieverMoreWithTheAltarsBloodOdds()
    {
        EngineHost.Build(() => { Scenes.CityCore(); CityWork.Build(); CityGather.Build(); });
        PlayerController player = Scenes.Player;
        // The player holds one Apple while the altar's upgrade is held.
        player.GetComponent<ItemManager>().items.Add(new LightItem { name = "Apple", quantity = 1 });
        var odds = Find<ChurchProbabilityTracker>();
        odds.BloodOfFaithSpawnProbability = 0; odds.PillarProbability = 1; // the altar's level alone brings blood
        // x 298 is where the altar's marker stands.
        player.transform.position = new Vector3(298, 0, 0); // the altar
        // Three steps let the altar's marker register the player before Interact.
        EngineHost.Step(3);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Run(0.3f);
        // Holding UpgradeItem past a second raises the church to stage 1.
        InputSystemDriver.Press("Upgrade/UpgradeItem");
        EngineHost.Run(1.1f);
        InputSystemDriver.Release("Upgrade/UpgradeItem");

        player.transform.position = Find<SermonStarter>().transform.position;
        EngineHost.Step(3);
        InputSystemDriver.Press("SermonStarter/Interact");
        EngineHost.Run(1.1f);
        InputSystemDriver.Release("SermonStarter/Interact");
        // 27 s covers the 20 s sermon and the 2 s before the blood symbols appear, as in the next
        // test.
        EngineHost.Run(27f);
        // 2 base believers and 1 for the church's stage 1, each offering blood.
        var believers = Object.FindObjectsOfType<SermonBeliever>();
        // No cakes were given, so the believers are only the 2 base ones plus 1 for stage 1.
        Assert.Equal(3, believers.Length);
        // Each believer carries an indicator clone even though BloodOfFaithSpawnProbability is 0,
        // so the blood comes from the altar's PillarProbability.
        Assert.All(believers, b => Assert.Contains(b.GetComponentsInChildren<Transform>(), t => t.name == "BloodOfFaithIndicator(Clone)"));
    }

    [Fact]
    public void ABelieverOfferingBloodGivesItWhileThePlayerIsHiddenThenTheBadgeShows()
    {
        EngineHost.Build(() => { Scenes.CityCore(); CityWork.Build(); CityGather.Build(); });
        EngineHost.Step();
        // Achievements are cleared so the check below only sees what this test unlocks.
        SteamUserStats.Achievements.Clear();
        PlayerController player = Scenes.Player;
        Find<ChurchProbabilityTracker>().BloodOfFaithSpawnProbability = 1; // every believer offers blood
        player.transform.position = Find<SermonStarter>().transform.position;
        EngineHost.Step();
        InputSystemDriver.Press("SermonStarter/Interact");
        EngineHost.Run(1.1f);
        InputSystemDriver.Release("SermonStarter/Interact");
        EngineHost.Run(27f); // the sermon ends, 2 s later the blood symbols

        SermonBeliever believer = Object.FindObjectsOfType<SermonBeliever>()[0];
        player.transform.position = believer.transform.position;
        EngineHost.Step(3);
        // Interact beside a blood-offering believer starts the sucking, which hides the player
        // from the next frame on.
        InputSystemDriver.Tap("SermonBeliever/Interact");
        EngineHost.Step();
        Assert.False(player.gameObject.activeSelf);
        EngineHost.Run(2.1f); // the sucking clip ends in EndSucking
        Assert.True(player.gameObject.activeSelf);
        // The badge clone appears on the believer once the player is visible again.
        Assert.Contains(believer.GetComponentsInChildren<Transform>(), t => t.name == "BloodOfFaithBadge(Clone)");
        Assert.True(SteamUserStats.Achievements["BROCULA_BLOOD_SUCKING_01"]);
        EngineHost.Run(1.1f); // the dying clip ends in HandleDie
        // Unity's overloaded == treats a destroyed object as null, so this shows HandleDie
        // destroyed the believer.
        Assert.True(believer == null);
    }

    [Fact]
    public void NightfallAfterTheSermonDoesNotOpenThePulpitAgain()
    {
        EngineHost.Build(() => { Scenes.CityCore(); CityWork.Build(); CityGather.Build(); });
        EngineHost.Step();
        SermonStarter pulpit = Find<SermonStarter>();
        Scenes.Player.transform.position = pulpit.transform.position;
        EngineHost.Step();
        InputSystemDriver.Press("SermonStarter/Interact");
        EngineHost.Run(1.1f);
        InputSystemDriver.Release("SermonStarter/Interact");
        // After 121 s night has fallen, but the weekday is still the sermon's.
        EngineHost.Run(121f); // past nightfall, the same weekday
        // Leaving and coming back makes the pulpit run its entry check again.
        Scenes.Player.transform.position = Vector3.zero;
        EngineHost.Step(3);
        Scenes.Player.transform.position = pulpit.transform.position;
        EngineHost.Step(3);
        Assert.False(pulpit.SermonStarterPanel.activeSelf);
        Assert.Equal("The sermon is already done for this week.", Find<BatNotificationManager>().NotificationText.text);
    }

    [Fact]
    public void TheSermonStartsOnlyOnItsDay()
    {
        EngineHost.Build(() => { Scenes.CityCore(); CityWork.Build(); CityGather.Build(); });
        EngineHost.Step();
        // Day 3 is not the sermon day, as the notification below states.
        Find<WeekManager>().CurrentDay = 3;
        SermonStarter pulpit = Find<SermonStarter>();
        Scenes.Player.transform.position = pulpit.transform.position;
        EngineHost.Step();
        InputSystemDriver.Press("SermonStarter/Interact");
        // The 1.5 s hold is longer than needed, so the refusal cannot come from a press that was
        // too short.
        EngineHost.Run(1.5f);

        Assert.Equal("Sermons can only be held on the sermon day.", Find<BatNotificationManager>().NotificationText.text);
        // Nothing starts: the panel and the people spawner stay off and the player stays visible.
        Assert.False(pulpit.SermonStarterPanel.activeSelf);
        Assert.False(pulpit.PeopleSpawner.activeSelf);
        Assert.True(Scenes.Player.gameObject.activeSelf);
    }
}
