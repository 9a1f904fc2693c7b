using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static SmallScene;

// Small jobs' rules, one test a job: fishing (J31), debug speed (J51), controller hints (J46),
// achievements (J44), in-game settings (J05), stone pile (J24), birds (J30), upgrades (J28), crops (J29).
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
    public void Debug_speed_doubles_and_halves_the_time_scale()
    {
        SpeedIncreament speed = null;
        EngineHost.Build(() => { speed = Add<SpeedIncreament>("Speed"); speed.text = Txt("SpeedText", speed.gameObject); });
        speed.IncreamentTime = true;
        EngineHost.Step();
        Assert.Equal(("x2", 2f), (speed.text.text, Time.timeScale));
        speed.DecreamentTime = true;
        EngineHost.Step();
        speed.DecreamentTime = true;
        EngineHost.Step();
        Assert.Equal(("x(0.5)", 0.5f), (speed.text.text, Time.timeScale));
    }

    [Fact]
    public void On_touch_the_run_hint_shows_the_run_key_then_hides()
    {
        PlatformManager.Platform = 5;
        try
        {
            ControllerHelper helper = null;
            ControllerManager runHint = null;
            EngineHost.Build(() =>
            {
                helper = Obj("ControllerHelper", null, false).AddComponent<ControllerHelper>();
                helper.KeyBoardPanel = Obj("KeyboardPanel", helper.gameObject, false);
                helper.KeyBoardMapKey = Obj("MapKey", helper.gameObject, false);
                helper.KeyBoardRunKey = Obj("RunKey", helper.gameObject, false);
                runHint = Obj("RunHint", null, false).AddComponent<ControllerManager>();
                runHint.KeyToShow = "Shift";
                runHint.controllerHelper = helper;
            });
            runHint.gameObject.SetActive(true);
            Assert.True(helper.KeyBoardRunKey.activeSelf && helper.gameObject.activeSelf);
            EngineHost.Run(10.5f);
            Assert.False(helper.KeyBoardRunKey.activeSelf || helper.gameObject.activeSelf);
        }
        finally { PlatformManager.Platform = 0; }
    }

    [Fact]
    public void Settings_show_the_stored_difficulty_and_close_for_good()
    {
        SettingsMainCityManager settings = null;
        EngineHost.Build(() =>
        {
            Player(0);
            SystemPlayerDataForPrefs.current.Difficulty = 1;
            settings = Obj("Settings", null, false).AddComponent<SettingsMainCityManager>();
            settings.gameObject.AddComponent<AudioSource>();
            settings.Music = Add<AudioSource>("Music");
            settings.BirdsSFX = Add<AudioSource>("Birds");
            settings.Scrollbars = Enumerable.Range(0, 5).Select(i => Add<Scrollbar>("Row" + i, settings.gameObject)).ToList();
            settings.InstructionPanels = Enumerable.Range(0, 6).Select(i => Obj("Help" + i, settings.gameObject, false)).ToList();
            settings.InteractKey = Add<Image>("InteractKey", settings.gameObject);
            settings.LanguageDropdown = Add<Dropdown>("Language", settings.gameObject);
        });
        EngineHost.Step();
        settings.gameObject.SetActive(true);
        EngineHost.Step();
        Assert.Equal((0.5f, 0f), (settings.Scrollbars[3].value, Time.timeScale));

        InputSystemDriver.Tap("SettingsScreen/Close");
        Assert.Equal((false, 1f), (settings.gameObject.activeSelf, Time.timeScale));
        // Paused again elsewhere, a later Close does not reach the closed screen.
        Time.timeScale = 0;
        InputSystemDriver.Tap("SettingsScreen/Close");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Stones_taken_from_the_pile_leave_its_items()
    {
        StoneStockPileManager pile = null;
        EngineHost.Build(() =>
        {
            Player(0);
            Find<ItemsCollection>().items.Add(new Item { name = "Stone", sprite = new Sprite(), SpaceRequired = 1 });
            pile = Add<StoneStockPileManager>("StoneStockPile");
            pile.gameObject.AddComponent<SpriteRenderer>();
            pile.gameObject.AddComponent<ItemManager>().items = new List<LightItem>();
            pile.StoneSprites = Enumerable.Range(0, 6).Select(i => new Sprite()).ToArray();
        });
        EngineHost.Step();
        for (int i = 0; i < 3; i++) pile.AddStone();
        pile.UseStone(2, true);
        pile.ShowUpdatedSprite();
        Assert.Equal(1, pile.GetComponent<ItemManager>().GetItemQuantity("Stone"));
        Assert.Same(pile.StoneSprites[1], pile.GetComponent<SpriteRenderer>().sprite);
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
    public void The_max_level_notice_shows_on_every_visit()
    {
        UpgradeManager upgrade = null;
        BatNotificationManager bat = null;
        EngineHost.Build(() =>
        {
            Player(0);
            upgrade = Obj("CastleUpgrade", null, false).AddComponent<UpgradeManager>();
            upgrade.upgradeItems = new List<UpgradeItem> { new UpgradeItem() };
            upgrade.UpgradeLevel = 1;
        });
        EngineHost.Step();
        bat = Find<BatNotificationManager>();
        for (int visit = 0; visit < 2; visit++)
        {
            bat.NotificationText.text = "";
            upgrade.gameObject.SetActive(true);
            Assert.Equal("Maximum upgrade level reached.", bat.NotificationText.text);
        }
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
