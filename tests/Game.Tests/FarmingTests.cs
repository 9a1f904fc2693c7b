using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// The farm, pond, cat, butcher and forest zone of the city (CityFarm): farming, birds, fishing,
// the cat, the meat deposit, the forest's slimes.
public class FarmingTests : EngineTest
{
    static ItemManager Inventory => Scenes.Player.GetComponent<ItemManager>();

    static void Build(params LightItem[] items) => Build(() => { Scenes.CityCore(); CityFarm.Build(); }, items);

    static void Build(System.Action scene, params LightItem[] items)
    {
        SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs { LoadFromSave = 1 }; // a new game
        EngineHost.Build(scene);
        Inventory.items.AddRange(items);
        EngineHost.Step();
    }

    // The player stands at x on the street (or at y); the host's physics sends the trigger contacts.
    static void Go(float x, float y = 0)
    {
        Scenes.Player.transform.position = new Vector3(x, y, 0);
        EngineHost.Run(0.2f);
    }

    // Exit/Interact on the forest path's door: from the street (y 0) into the forest zone, or back.
    static void Through(float y)
    {
        Go(CityFarm.ForestDoor, y);
        InputSystemDriver.Tap("Exit/Interact");
        EngineHost.Run(1.5f);
    }

    static void Sow(float plot)
    {
        Go(plot);
        InputSystemDriver.Tap("PlowedLand/Interact");
        EngineHost.Step();
        InputSystemDriver.Tap("Gardening/Interact");
        EngineHost.Step();
    }

    // At the pond: a cast, its meter stopped at once (the fish's spot), then the pull's meter.
    static void CastAndPull()
    {
        Go(CityFarm.Pond);
        EngineHost.Run(1);
        InputSystemDriver.Tap("FishingStarter/Interact");
        EngineHost.Run(1.1f);
        InputSystemDriver.Tap("FishingMeterSlider/Interact");
        EngineHost.Run(1.1f);
        InputSystemDriver.Tap("FishingMeterSlider/Interact");
        EngineHost.Run(0.5f);
    }

    static FruitsAndVegetablesManager Crop(float plot) => Object.FindObjectsOfType<PlowedLandManager>()
        .First(p => p.transform.position.x == plot).GetComponentInChildren<FruitsAndVegetablesManager>();

    static string Bat => Find<BatNotificationManager>().NotificationText.text;

    [Fact]
    public void A_permit_opens_the_farm_and_a_sown_carrot_grows_to_a_harvest()
    {
        Build();
        Go(CityFarm.Gate - 3, -3); // a walk off the street past the gate: its fence stops it
        InputSystemDriver.Move("Player/Movement", new Vector2(1, 0));
        EngineHost.Run(5);
        InputSystemDriver.Move("Player/Movement", Vector2.zero);
        Assert.InRange(Scenes.Player.transform.position.x, CityFarm.Gate - 1, CityFarm.Gate - 0.5f);
        Go(CityFarm.Gate);
        Assert.Equal("You need a Farming Permit to farm here.", Bat);
        Go(CityFarm.Gate - 4);
        Go(CityFarm.Gate - 6);
        Go(CityFarm.Gate);
        Assert.False(Find<FarminUnblocker>() != null);

        Sow(CityFarm.PlotA);
        Assert.Equal((1, 2), (Crop(CityFarm.PlotA).GetStage(), Inventory.GetItemQuantity("Carrot Seeds")));
        EngineHost.Run(85);
        Assert.Equal(3, Crop(CityFarm.PlotA).GetStage());
        InputSystemDriver.Tap("CraftingItem/Harvest");
        EngineHost.Run(0.5f);
        Assert.Equal(1, Inventory.GetItemQuantity("Carrot"));
        Assert.Null(Crop(CityFarm.PlotA));
    }

    [Fact]
    public void Birds_go_for_a_crop_out_of_sight_and_off_guard_and_scared_off_return_only_unseen()
    {
        Build(Scenes.MainCity, new LightItem { name = "Carrot Seeds", quantity = 2 });
        var birds = Object.FindObjectsOfType<BirdFlyAway>();
        bool BirdsAt(float x, float off = 0) => birds.All(b => System.Math.Abs(System.Math.Abs(b.parent.transform.position.x - x) - off) <= 1.5f);
        Sow(CityFarm.PlotA);
        Sow(CityFarm.PlotB);
        EngineHost.Run(36); // their first look: A is out of sight but by a scarecrow, B is in sight
        Assert.True(BirdsAt(CityFarm.Flock));
        Go(CityFarm.Gate);
        EngineHost.Run(30);
        if (!BirdsAt(CityFarm.PlotB)) EngineHost.Run(30); // a look tries five crops at random: 1 in 32 tries only A
        Assert.True(BirdsAt(CityFarm.PlotB));
        Go(CityFarm.PlotB); // they fly off; a step aside their place is still in sight, and they stay away
        Go(CityFarm.PlotB - 4);
        EngineHost.Run(15);
        Assert.True(BirdsAt(CityFarm.PlotB, 50));
        Assert.NotNull(Crop(CityFarm.PlotB));
        Go(CityFarm.PlotA - 1); // beside its ripe crop
        EngineHost.Run(20);
        Assert.True(BirdsAt(CityFarm.PlotB));
        Assert.Null(Crop(CityFarm.PlotB));
        Assert.NotNull(Crop(CityFarm.PlotA));
        Assert.Equal("Birds are destroying your crops!", Bat);
    }

    [Fact]
    public void Birds_scared_off_a_crop_that_is_then_harvested_go_on_attacking()
    {
        Build(Scenes.MainCity, new LightItem { name = "Carrot Seeds", quantity = 2 });
        var birds = Object.FindObjectsOfType<BirdFlyAway>();
        Sow(CityFarm.PlotB);
        Go(CityFarm.Gate);
        EngineHost.Run(36);
        Assert.All(birds, b => Assert.InRange(b.parent.transform.position.x, CityFarm.PlotB - 1.5f, CityFarm.PlotB + 1.5f));
        Go(CityFarm.PlotB); // they fly off; the crop ripens in sight and is harvested
        EngineHost.Run(60);
        InputSystemDriver.Tap("CraftingItem/Harvest");
        EngineHost.Run(2.5f); // the plot takes seeds again 2 s after
        Go(CityFarm.Gate);
        Sow(CityFarm.PlotB);
        Assert.NotNull(Crop(CityFarm.PlotB));
        Go(CityFarm.Gate);
        EngineHost.Run(45);
        Assert.Null(Crop(CityFarm.PlotB)); // eaten
    }

    [Fact]
    public void Scared_birds_fly_off_up_or_down_at_random()
    {
        Build();
        Collider2D player = Scenes.Player.GetComponent<Collider2D>();
        player.transform.position = new Vector3(CityFarm.Flock - 5, 0, 0);
        var ys = new HashSet<float>();
        for (int round = 0; round < 3; round++)
        {
            var birds = Object.FindObjectsOfType<BirdFlyAway>();
            var homes = birds.Select(b => b.parent.transform.position).ToList();
            foreach (BirdFlyAway bird in birds) bird.SendMessage("OnTriggerEnter2D", player);
            EngineHost.Run(3);
            for (int i = 0; i < birds.Length; i++)
            {
                Vector3 end = birds[i].parent.transform.position;
                Assert.Equal(homes[i].x + 50, end.x, 3);
                ys.Add((float)System.Math.Round(end.y - homes[i].y));
            }
            EngineHost.Run(9); // off screen, they come back home
        }
        Assert.Equal(new HashSet<float> { -2f, 2f }, ys);
    }

    [Fact]
    public void A_loaded_crop_keeps_its_remaining_stage_time()
    {
        Build();
        var land = Object.FindObjectsOfType<PlowedLandManager>().First();
        // The save had the crop at stage 2 with 10 s left in it.
        land.GrowItemFromLoad("Carrot Seeds", 2, 10);
        EngineHost.Run(11);
        FruitsAndVegetablesManager grown = land.GetComponentInChildren<FruitsAndVegetablesManager>();
        Assert.Equal(3, grown.GetStage());
        Assert.Same(grown.sprites[2], grown.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void A_timed_cast_and_pull_land_a_fish()
    {
        Build(new LightItem { name = "Fishing Pole", quantity = 1 });
        CastAndPull();
        Assert.Equal(1, Inventory.GetItemQuantity("Sardine"));
        Assert.Equal(9, Inventory.items.First(i => i.name == "Fishing Pole").currentHealth);
        Assert.True(Find<FishingCanvasManager>().StartFishingPanel.activeSelf);
    }

    [Fact]
    public void A_reel_in_with_the_last_pole_offers_no_new_cast()
    {
        Build(new LightItem { name = "Fishing Pole", quantity = 1, currentHealth = 1 });
        CastAndPull();
        var canvas = Find<FishingCanvasManager>();
        Assert.Equal((1, 0), (Inventory.GetItemQuantity("Sardine"), Inventory.GetItemQuantity("Fishing Pole")));
        Assert.False(canvas.StartFishingPanel.activeSelf);
        InputSystemDriver.Tap("FishingStarter/Interact");
        EngineHost.Run(0.5f);
        Assert.False(canvas.FishingPanel.activeSelf);
    }

    [Fact]
    public void The_fish_comes_up_at_every_spawn_point()
    {
        Build();
        var spawner = Find<FishSpawner>();
        var seen = new HashSet<float>();
        for (int i = 0; i < 30; i++)
        {
            EngineHost.Run(1.1f);
            seen.Add(spawner.FishSpwanerObject.transform.localPosition.x);
            spawner.hasReset = true;
        }
        Assert.Equal(new HashSet<float> { -1f, 0f, 1f }, seen);
    }

    [Fact]
    public void The_cats_tenth_fish_fillet_completes_its_task_and_moves_the_mayor_on()
    {
        Build(Scenes.MainCity);
        var cat = Find<CatPetting>();
        Go(366); // the city's fillets, by the pond
        for (int i = 0; i < 10; i++)
        {
            cat.SetCurrentTimeToFeed(0); // its 90 s are up, as a save can leave them
            EngineHost.Step(2);
            Assert.True(cat.InfoObject.activeSelf);
            Go(cat.transform.position.x - 3);
            Go(cat.transform.position.x);
            InputSystemDriver.Tap("Marker/Interact");
            EngineHost.Run(5.5f);
        }
        Assert.Equal((0, 10, false), (Inventory.GetItemQuantity("Fish Fillet"), cat.TimesAlreadyFed, cat.InfoObject.activeSelf));
        var tasks = Find<TaskManager>().singleTasks;
        Assert.Equal((true, true, 5), (tasks.First(t => t.id == "036").isDone, tasks.First(t => t.id == "067").isVisible, CityShops.MayorDialog.CurrentQuestDialogNumber));
    }

    [Fact]
    public void The_butcher_pays_500_for_five_slime_meat_on_every_visit()
    {
        Build(new LightItem { name = "Slime Meat", quantity = 10 });
        for (int visit = 0; visit < 2; visit++)
        {
            Go(CityFarm.Butcher - 5);
            Go(CityFarm.Butcher);
            InputSystemDriver.Tap("Marker/Interact");
            EngineHost.Step(2);
        }
        Assert.Equal((1050f, 0), (Scenes.Player.Money, Inventory.GetItemQuantity("Slime Meat")));
    }

    [Fact]
    public void Slimes_in_the_forest_chase_bite_are_knocked_back_and_die_leaving_meat()
    {
        Build(Scenes.MainCity);
        var prompt = Find<AttackPanelManager>().AttackText;
        Go(CityFarm.ForestDoor); // the forest path door: the street allows no attacking
        Assert.False(prompt.activeSelf);
        Through(0);
        Assert.True(prompt.activeSelf);
        Go(CityFarm.Slimes + 0.2f, CityFarm.ForestY);
        EngineHost.Run(1.2f);
        var slimes = Object.FindObjectsOfType<Enemy>();
        float[] before = slimes.Select(e => e.transform.position.x).ToArray();
        InputSystemDriver.Tap("Player/Attack");
        EngineHost.Run(0.5f);
        // The swing hits the slimes it touches, and one that was not on the player is pushed away from it.
        Assert.Contains(slimes, e => e.Health == 10 && e.transform.position.x > before[System.Array.IndexOf(slimes, e)] && before[System.Array.IndexOf(slimes, e)] > CityFarm.Slimes + 0.2f);
        EngineHost.Run(4);
        Assert.Equal(95, Scenes.Player.Health);
        for (int swing = 0; swing < 2; swing++) { InputSystemDriver.Tap("Player/Attack"); EngineHost.Run(2); }
        Assert.Empty(Object.FindObjectsOfType<Enemy>());
        Assert.Equal(5, Inventory.GetItemQuantity("Slime Meat"));
        Through(CityFarm.ForestY);
        Assert.Equal((false, 0f), (prompt.activeSelf, Scenes.Player.transform.position.y));
    }

    // The slimes find the player also when he is up only later (a new game's opening in the clinic).
    [Fact]
    public void Slimes_bite_a_player_who_is_up_only_after_they_start()
    {
        Build(() => { Scenes.CityCore(); CityFarm.Build(); Scenes.Player.gameObject.SetActive(false); });
        EngineHost.Run(2);
        Scenes.Player.gameObject.SetActive(true);
        Go(CityFarm.Slimes + 0.2f, CityFarm.ForestY);
        EngineHost.Run(5);
        Assert.True(Scenes.Player.Health < 100);
    }

    [Fact]
    public void A_chasing_slimes_walk_animation_follows_its_movement()
    {
        Build(Scenes.MainCity);
        Through(0);
        Go(CityFarm.Slimes - 3, CityFarm.ForestY);
        EngineHost.Run(1.5f); // the nearest is on its way to him, to the left
        Animator slime = Object.FindObjectsOfType<Enemy>().OrderBy(e => e.transform.position.x).First().GetComponent<Animator>();
        Assert.True(slime.GetFloat("Speed") > 0);
        Assert.True(slime.GetFloat("Horizontal") < 0);
    }

    [Fact]
    public void A_slime_that_has_reached_the_player_is_knocked_back()
    {
        Build(Scenes.MainCity);
        Through(0);
        Go(CityFarm.Slimes - 1, CityFarm.ForestY);
        EngineHost.Run(2); // the nearest reaches him and stops short of him
        Enemy slime = Object.FindObjectsOfType<Enemy>().OrderBy(e => e.transform.position.x).First();
        float Away() => Vector3.Distance(slime.transform.position, Scenes.Player.transform.position);
        Assert.InRange(Away(), 0.1f, 0.3f);
        InputSystemDriver.Tap("Player/Attack");
        EngineHost.Run(1.2f); // pushed away from him at 0.3 a second
        Assert.True(Away() > 0.5f);
    }

    [Fact]
    public void Slimes_chasing_the_player_stay_in_the_forest_when_he_leaves()
    {
        Build(Scenes.MainCity);
        Through(0);
        Go(CityFarm.Slimes - 2, CityFarm.ForestY);
        EngineHost.Run(3);
        Through(CityFarm.ForestY);
        float health = Scenes.Player.Health;
        EngineHost.Run(60);
        Assert.Equal(health, Scenes.Player.Health);
        Assert.All(Object.FindObjectsOfType<Enemy>(), e => Assert.True(e.transform.position.y < -90));
    }
}
