using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The scene parts the smaller jobs find: the player with inventory and money HUD, notifications, the
// screen transition. Call inside EngineHost.Build.
static class SmallScene
{
    static GameObject prefabs;

    public static GameObject Obj(string name, GameObject parent = null, bool active = true) => Scenes.Obj(name, parent, active);
    public static T Add<T>(string name, GameObject parent = null) where T : Component => Obj(name, parent).AddComponent<T>();
    public static Text Txt(string name, GameObject parent) => Add<Text>(name, parent);

    // Prefabs live under an inactive holder, so the scene's searches do not see them.
    public static GameObject Prefab(string name)
    {
        if (prefabs == null || !prefabs) prefabs = Obj("Prefabs", null, false);
        return Obj(name, prefabs);
    }

    public static PlayerController Player(int money, params LightItem[] items)
    {
        SystemPlayerDataForPrefs.current = new SystemPlayerDataForPrefs();
        var music = Obj("BackgroundMusic");
        music.AddComponent<AudioSource>();
        music.AddComponent<BackgroundMusic>();
        Add<Camera>("Main Camera").tag = "MainCamera";
        Obj("Items").AddComponent<ItemsCollection>().items = new List<Item>
        {
            new Item { name = "Cake", sprite = new Sprite(), SpaceRequired = 1 },
            new Item { name = "Brocula", sprite = new Sprite(), SpaceRequired = 1 },
        };
        Obj("TaskManager").AddComponent<TaskManager>();

        var go = Obj("Player");
        go.tag = "Player";
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>();
        var player = go.AddComponent<PlayerController>();
        player.animator = go.AddComponent<Animator>();
        player.Health = 100; player.Stamina = 200; player.MaxStamina = 300; player.Money = money;
        var inventory = go.AddComponent<ItemManager>();
        inventory.isInPlayer = true; inventory.TotalSpace = 30;
        inventory.items = new List<LightItem>(items);
        go.AddComponent<PlayerTutorialHelper>().enabled = false; // the player's idle tutorial helpers, which ItemManager reads
        go.AddComponent<PlayerItemChecker>().enabled = false;
        Obj("PlayerControllerManager").AddComponent<PlayerControllerManager>().playerController = player;

        var hud = Obj("HUD");
        var stats = hud.AddComponent<StatsManager>();
        stats.HealthSlider = Add<Slider>("Health", hud);
        stats.StaminaSlider = Add<Slider>("Stamina", hud);
        stats.MoneyText = Txt("Money", hud);
        Add<TaskPanelManager>("Tasks", hud);
        var consumption = Add<ConsumtionNotificationManager>("Notifications", hud);
        var panel = Prefab("ConsumptionPanel");
        panel.AddComponent<ConsumptionPanel>().text = panel.AddComponent<Text>();
        consumption.ConsumptionNotificationPanelPrefab = panel;
        var bat = Add<BatNotificationManager>("BatNotification", hud);
        bat.BatNotficationPanel = Obj("BatPanel", bat.gameObject, false);
        bat.NotificationText = Txt("BatText", bat.BatNotficationPanel);
        Obj("Achievements").AddComponent<AchievementTracker>();
        return player;
    }

    public static ScreenTransitionEffect Transition(PlayerController player) => CityLife.TransitionScreen(player, null);

    // The texts the consumption notifications showed, oldest first.
    public static List<string> Notifications()
    {
        var shown = new List<string>();
        foreach (ConsumptionPanel p in Object.FindObjectsOfType<ConsumptionPanel>()) shown.Add(p.text.text);
        return shown;
    }
}
