using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine and its own save folder; the engine's state is static.
public abstract class EngineTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        EngineHost.Reset();
        Directory.CreateDirectory(DataPath);
        Application.persistentDataPath = DataPath;
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Directory.Delete(DataPath, true);
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
