using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine and its own save folder; the engine's state is static.
public abstract class EngineTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        Restart();
        Directory.CreateDirectory(DataPath);
        Application.persistentDataPath = DataPath;
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Directory.Delete(DataPath, true);
    }

    // A restart of the game: a new engine and a new process's statics (events, current save and settings).
    protected static void Restart()
    {
        EngineHost.Reset();
        foreach (Type t in typeof(SaveData).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly) f.SetValue(null, null);
        SaveData.current = new SaveData();
        SystemPlayerDataForPrefs.current = null;
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    // The texts of the consumption notifications on screen.
    protected static string[] Shown() => UnityEngine.Object.FindObjectsOfType<ConsumptionPanel>().Select(p => p.text.text).ToArray();
}
