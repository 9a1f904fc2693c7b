// The start: the engine's part. Registers the scenes, loads the first one and steps the player loop,
// one input a line from stdin: `Map/Action` (press and release), `Map/Action x y` (a stick, held
// until moved again), `Map/Action down|up` (hold or release a button), `wait SECONDS`, `show`,
// `dropdown N` (pick option N of the open dropdown list), `button NAME` (a legacy input button, pressed
// and released), `click NAME` (the mouse or a touch on the active UI Button of that name); and the engine
// events that have no input: `device add|remove NAME` (a controller plugged in or out), `overlay
// open|close` (the Steam overlay). The argument `demo` builds the demo's scenes, `library` runs the
// utility library's example instead of the game.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public static class Program
{
    const int FramesAfterInput = 5;
    static int shownScene = -1;

    public static int Main(string[] args)
    {
        if (Array.IndexOf(args, "library") >= 0) return Library.Run();
        Scenes.Demo = Array.IndexOf(args, "demo") >= 0;
        // persistentDataPath: $GAME_DATA_PATH, else the stand-in's ./persistent.
        Debug.Log("Saves and settings in " + Application.persistentDataPath);
        Scenes.RegisterAll();
        SceneManager.LoadScene(Scenes.SplashIndex);
        Step(FramesAfterInput);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { Input(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is FormatException) { Console.WriteLine(e.Message); }
            catch (Exception e) { Debug.LogException(e); } // a script's input callback threw: Unity logs it and goes on
            Step(FramesAfterInput);
        }
        if (!EngineHost.QuitRequested) Run(2f);
        Console.WriteLine(EngineHost.QuitRequested ? "[quit]" : "[end of input]");
        return 0;
    }

    static void Input(string[] w)
    {
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        if (w[0] == "wait") Run(F(1));
        else if (w[0] == "show") Show();
        else if (w[0] == "dropdown") PickInOpenList((int)F(1));
        else if (w[0] == "device" && w.Length > 2 && (w[1] == "add" || w[1] == "remove")) Device(w[1], string.Join(" ", w, 2, w.Length - 2));
        else if (w[0] == "overlay" && w.Length == 2 && (w[1] == "open" || w[1] == "close")) Steamworks.Callback<Steamworks.GameOverlayActivated_t>.Raise(new Steamworks.GameOverlayActivated_t { m_bActive = (byte)(w[1] == "open" ? 1 : 0) });
        else if (w.Length == 2 && w[0] == "button") UnityEngine.Input.ReleaseButton(w[1]);
        else if (w.Length == 2 && w[0] == "click") Click(w[1]);
        else if (w.Length == 3) InputSystemDriver.Move(w[0], new Vector2(F(1), F(2)));
        else if (w.Length == 2 && w[1] == "down") InputSystemDriver.Press(w[0]);
        else if (w.Length == 2 && w[1] == "up") InputSystemDriver.Release(w[0]);
        else if (w.Length == 1 && InputSystemDriver.Tap(w[0]) == 0) Console.WriteLine("(no enabled action took " + w[0] + ")");
        else if (w.Length != 1) throw new FormatException("Expected `Map/Action`, `Map/Action x y`, `Map/Action down|up`, `wait SECONDS`, `show`, `dropdown N`, `button NAME`, `click NAME`, `device add|remove NAME` or `overlay open|close`");
    }

    // A device plugged in or out, as the Input System reports it.
    static void Device(string change, string name)
    {
        if (change == "add") { InputSystemDriver.AddDevice(name); return; }
        foreach (InputDevice d in InputSystem.devices)
            if (d.name == name) { InputSystemDriver.RemoveDevice(d); return; }
        Console.WriteLine("(no device " + name + ")");
    }

    // What the screen would show of the player and the clock (the console has only the log otherwise).
    static void Show()
    {
        var p = UnityEngine.Object.FindObjectOfType<PlayerController>();
        if (p != null) Console.WriteLine($"  player at {p.transform.position} health {p.Health} stamina {p.Stamina} money {p.Money} items "
            + string.Join(", ", p.GetComponent<ItemManager>().items.ConvertAll(i => i.name + " x" + i.quantity)));
        var d = UnityEngine.Object.FindObjectOfType<DayAndNightCycle>();
        if (d != null) Console.WriteLine($"  day {d.NumberOfDays} {(d.isDay ? "daytime" : "night")}, {d.GetResetTimer()} s to the next change");
        CityShops.Show(); CityWork.Show(); CityPlayer.Show(); CityGuide.Show();
        CityGather.Show(); CityFarm.Show(); CityLife.Show(); CityPlatform.Show();
    }

    // `click NAME`: the mouse or a touch on the active, interactable UI Button of that name (its onClick).
    static void Click(string name)
    {
        var button = Array.Find(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>(), b => b.name == name && b.isActiveAndEnabled && b.interactable);
        if (button == null) throw new InvalidOperationException("(no active button " + name + ")");
        button.onClick.Invoke();
    }

    // `dropdown N`: the player picks option N of the open dropdown list (the UI navigation's part).
    static void PickInOpenList(int option)
    {
        if (UnityEngine.UI.Dropdown.Shown == null) throw new InvalidOperationException("(no dropdown list is open)");
        UnityEngine.UI.Dropdown.Shown.value = option;
    }

    static void Run(float seconds) => Step(Mathf.CeilToInt(seconds / EngineHost.FrameTime));

    // Frame by frame, so a scene change is reported when it happens.
    static void Step(int frames)
    {
        for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
        {
            EngineHost.Step(1);
            Scene scene = SceneManager.GetActiveScene();
            if (scene.buildIndex != shownScene) { shownScene = scene.buildIndex; Console.WriteLine($"[scene {scene.buildIndex} {scene.name}]"); }
        }
    }
}
