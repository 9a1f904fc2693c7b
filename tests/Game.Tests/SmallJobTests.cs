using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static SmallScene;

// Small jobs' rules, one test a job: fishing (J31), achievements (J44), birds (J30), crops (J29).
public class SmallJobTests : EngineTest
{
    [Fact]
    public void The_fish_comes_up_at_every_spawn_point()
    {
        FishSpawner spawner = null;
        EngineHost.Build(() =>
        {
            spawner = Add<FishSpawner>("FishSpawner");
            spawner.FishSpwanerObject = Obj("Fish", spawner.gameObject, false);
            spawner.FishSpawnPoints = new[] { Vector3.zero, new Vector3(5, 0, 0) };
        });
        var seen = new HashSet<float>();
        for (int i = 0; i < 30; i++)
        {
            EngineHost.Run(1.1f);
            seen.Add(spawner.FishSpwanerObject.transform.localPosition.x);
            spawner.hasReset = true;
        }
        Assert.Equal(new HashSet<float> { 0f, 5f }, seen);
    }

    [Fact]
    public void A_first_three_star_coffee_shift_unlocks_the_coffee_shops_first_try()
    {
        Steamworks.SteamUserStats.Achievements.Clear();
        AchievementTracker tracker = null;
        EngineHost.Build(() => tracker = Add<AchievementTracker>("Achievements"));
        EngineHost.Step();
        tracker.HandleWork("Coffee Shop", 3, 4, 30);
        var got = Steamworks.SteamUserStats.Achievements.Keys.OrderBy(k => k);
        Assert.Equal(new[] { "BROCULA_COFFEE_SHOP_01", "BROCULA_COFFEE_SHOP_FIRST_TRY" }, got);
    }

    [Fact]
    public void Scared_birds_fly_off_up_or_down_at_random()
    {
        var birds = new List<BirdFlyAway>();
        Collider2D player = null;
        EngineHost.Build(() =>
        {
            player = Add<BoxCollider2D>("Player");
            player.tag = "Player";
            player.transform.position = new Vector3(-5, 20, 0);
            var flock = Obj("Birds");
            for (int i = 0; i < 20; i++)
            {
                var parent = Obj("Bird", flock);
                parent.transform.position = new Vector3(0, 20, 0);
                var bird = Add<BirdFlyAway>("Body", parent);
                bird.gameObject.AddComponent<Animator>();
                bird.gameObject.AddComponent<AudioSource>();
                bird.gameObject.AddComponent<BirdRenderer>();
                bird.parent = parent;
                bird.ParentsParent = flock;
                bird.moveSpeed = 200;
                birds.Add(bird);
            }
        });
        EngineHost.Step();
        foreach (BirdFlyAway bird in birds) bird.SendMessage("OnTriggerEnter2D", player);
        EngineHost.Run(0.5f);
        var ends = birds.Select(b => b.parent.transform.position).ToList();
        Assert.All(ends, p => Assert.Equal(50f, p.x));
        Assert.Equal(new[] { 18f, 22f }, ends.Select(p => p.y).Distinct().OrderBy(y => y));
    }

    [Fact]
    public void A_loaded_crop_keeps_its_remaining_stage_time()
    {
        PlowedLandManager land = null;
        Sprite[] sprites = Enumerable.Range(0, 3).Select(i => new Sprite()).ToArray();
        EngineHost.Build(() =>
        {
            Player(0);
            Add<AllCanvasManager>("AllCanvas").GardenCanvas = Obj("GardenCanvas", null, false);
            Find<AllCanvasManager>().GardenCanvas.AddComponent<GardeningCanvasManager>();
            var crop = Prefab("Carrot");
            crop.AddComponent<SpriteRenderer>();
            var item = crop.AddComponent<CraftingItem>();
            item.shouldIdentifyParent = true;
            var grow = crop.AddComponent<FruitsAndVegetablesManager>();
            grow.sprites = sprites;
            grow.circleCollider2D = crop.AddComponent<CircleCollider2D>();
            grow.circleCollider2DTrigger = crop.AddComponent<CircleCollider2D>();
            grow.craftingItem = item;
            land = Add<PlowedLandManager>("PlowedLand");
            land.seedNames = new[] { "Carrot" };
            land.seedPrefabs = new[] { crop };
        });
        // The save had the crop at stage 2 with 10 s left in it.
        land.GrowItemFromLoad("Carrot", 2, 10);
        EngineHost.Run(11);
        FruitsAndVegetablesManager grown = land.GetComponentInChildren<FruitsAndVegetablesManager>();
        Assert.Equal(3, grown.GetStage());
        Assert.Same(sprites[2], grown.GetComponent<SpriteRenderer>().sprite);
    }
}
