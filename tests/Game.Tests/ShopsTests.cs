using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The city's street as the game builds it (the player, the HUD, then the shops' part), and the
// player stepping into a place there: the host's physics sends the trigger contacts.
static class Street
{
    public static void Build()
    {
        EngineHost.Build(() => { Scenes.CityCore(); CityShops.Build(); });
        EngineHost.Step();
    }

    // Off the street, then into the place at x (so its trigger is entered again).
    public static void WalkTo(float x)
    {
        Scenes.Player.transform.position = new Vector3(-5, 0, 0);
        EngineHost.Step();
        Scenes.Player.transform.position = new Vector3(x, 0, 0);
        EngineHost.Step(2);
    }

    // The texts the consumption notifications showed, oldest first.
    public static List<string> Notifications() => Object.FindObjectsOfType<ConsumptionPanel>().Select(p => p.text.text).ToList();

    public static ItemManager Items => Scenes.Player.GetComponent<ItemManager>();
    public static void Give(params LightItem[] items) => Items.items = new List<LightItem>(items);
}
