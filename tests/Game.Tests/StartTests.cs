/*
 * Runs the start of the game scene by scene (splash and story pages, entry menu, cinematic, city),
 * loading each scene by build index and driving it with InputSystemDriver. The tests check which
 * scene is active, and they check the LoadFromSave flag the menu writes to the per-user prefs
 * file. Load clears SystemPlayerDataForPrefs.current and registers the scenes before each load, so
 * no prefs object carries over from an earlier test. Tap and Down bundle an input with the wait it
 * needs, so each assertion runs after the input has taken effect.
 */
using System.IO;
using Steamworks;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The start as the example host runs it, scene by scene, driven by input.
public class StartTests : EngineTest
{
    /// <summary>
    /// The prefs file is keyed by the Steam user ID under DataPath. The new game and continue tests
    /// read back the flag the menu writes here.
    /// </summary>
    string PrefsFile => Path.Combine(DataPath, SteamUser.GetSteamID() + "-SystemPlayerDataForPrefs.conf");

    void Load(int scene)
    {
        SystemPlayerDataForPrefs.current = null;
        Scenes.RegisterAll();
        SceneManager.LoadScene(scene);
        // Three steps let the loaded scene's objects start before any input.
        EngineHost.Step(3);
    }

    /// <summary>
    /// Every tap is followed by a wait, 0.1 s by default, so the action has taken effect before the
    /// caller's next assertion.
    /// </summary>
    void Tap(string action, float thenWait = 0.1f) { InputSystemDriver.Tap(action); EngineHost.Run(thenWait); }

    // The stick held down for a frame, then released: the menu moves one option.
    void Down()
    {
        InputSystemDriver.Move("EntryScreenOptions/Select", new Vector2(0, -1));
        EngineHost.Step(2);
        InputSystemDriver.Move("EntryScreenOptions/Select", Vector2.zero);
        EngineHost.Run(0.3f);
    }

    /// <summary>
    /// Scenes are compared by build index against the Scenes.*Index constants.
    /// </summary>
    static int ActiveScene => SceneManager.GetActiveScene().buildIndex;

    [Fact]
    public void SplashLogosAndPagesReachTheMenu()
    {
        Load(Scenes.SplashIndex);
        // 8.5 s lets the splash logos play through to the first story page.
        Tap("SplashScreenManager/any", 8.5f);
        Assert.True(GameObject.FindObjectOfType<StoryManager>().DialogObjects[0].activeSelf);
        // Three Interacts, 1.1 s apart, page through the story. The last "any" tap then leaves for
        // the entry menu.
        for (int i = 0; i < 3; i++) Tap("EntryScreenOptions/Interact", 1.1f);
        Tap("SplashScreenManager/any");
        Assert.Equal(Scenes.EntryIndex, ActiveScene);
        Assert.NotNull(Find<EntryScreenOptionsSelector>());
    }

    // A press in the menu's first second, as one carried over from the splash, picks nothing.
    [Fact]
    public void TheMenuIgnoresInputInItsFirstSecond()
    {
        Load(Scenes.EntryIndex);
        // This tap lands in the menu's first second and is dropped, so the scene stays the entry
        // menu.
        Tap("EntryScreenOptions/Interact");
        Assert.Equal(Scenes.EntryIndex, ActiveScene);
        EngineHost.Run(1f);
        // After a second the same tap picks the first option, which loads the city.
        Tap("EntryScreenOptions/Interact");
        Assert.Equal(Scenes.CityIndex, ActiveScene);
    }

    [Fact]
    public void NewGameAsksFirstThenWritesFreshFlagAndLoadsTheCinematic()
    {
        Load(Scenes.EntryIndex);
        EngineHost.Run(1f); // the menu takes input once it is a second old
        var selector = Find<EntryScreenOptionsSelector>();
        // One Down moves to the second option, new game, which opens a confirmation panel instead
        // of loading.
        Down();
        Tap("EntryScreenOptions/Interact");
        Assert.True(selector.NewGameConfirmPanel.activeSelf);
        Assert.Equal(Scenes.EntryIndex, ActiveScene);
        // A second Interact confirms, loads the cinematic and writes LoadFromSave = 1.
        Tap("EntryScreenOptions/Interact");
        Assert.Equal(Scenes.CinematicIndex, ActiveScene);
        Assert.Equal(1, ((SystemPlayerDataForPrefs)SerializationManager.Load(PrefsFile)).LoadFromSave);
    }

    [Fact]
    public void ContinueWithASaveWritesLoadFlagAndLoadsTheCity()
    {
        Directory.CreateDirectory(Path.Combine(DataPath, "saves"));
        // An empty save file under saves is enough for the menu to continue. Continue then writes
        // LoadFromSave = 0.
        File.WriteAllText(Path.Combine(DataPath, "saves", SteamUser.GetSteamID() + "-Save.save"), "");
        Load(Scenes.EntryIndex);
        EngineHost.Run(1f); // the menu takes input once it is a second old
        EngineHost.Run(0.3f);
        Tap("EntryScreenOptions/Interact");
        Assert.Equal(Scenes.CityIndex, ActiveScene);
        Assert.Equal(0, ((SystemPlayerDataForPrefs)SerializationManager.Load(PrefsFile)).LoadFromSave);
    }

    [Fact]
    public void QuitOptionQuitsTheApplication()
    {
        Load(Scenes.EntryIndex);
        EngineHost.Run(1f); // the menu takes input once it is a second old
        // Four Downs move from the first option to the fifth, quit.
        for (int i = 0; i < 4; i++) Down();
        Tap("EntryScreenOptions/Interact");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void HoldingInteractSkipsTheCinematicThroughTheLoadingBar()
    {
        Load(Scenes.CinematicIndex);
        var loading = Find<CinematicHandler>().LoadMainCityObject.GetComponent<LoadingScreenManager>();
        InputSystemDriver.Press("EntryScreenOptions/Interact");
        // After 1 s of holding, the loading screen is still off. It turns on between 1 s and 2.1
        // s.
        EngineHost.Run(1f);
        Assert.False(loading.gameObject.activeSelf);
        EngineHost.Run(1.1f);
        Assert.True(loading.gameObject.activeSelf);
        EngineHost.Step(3);
        // A few steps later the bar shows a percentage and some fill. Half a second more reaches
        // the city.
        Assert.EndsWith("%", loading.loadingNumber.text);
        Assert.True(loading.ProgressBarImage.fillAmount > 0);
        EngineHost.Run(0.5f);
        Assert.Equal(Scenes.CityIndex, ActiveScene);
    }
}
