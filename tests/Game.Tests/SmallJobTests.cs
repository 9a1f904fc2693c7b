using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static SmallScene;

// Small jobs' rules, one test a job: debug speed (J51), controller hints (J46),
// achievements (J44), in-game settings (J05), stone pile (J24), upgrades (J28).
public class SmallJobTests : EngineTest
{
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
}
