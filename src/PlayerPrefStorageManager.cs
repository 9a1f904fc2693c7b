using UnityEngine;
using Steamworks;

/// <summary>
/// Loads the settings file into SystemPlayerDataForPrefs.current (defaults when there is none) and
/// writes it back on SavePrefs. Loads in Awake so every Start sees the settings; announces the load
/// in Start, after the listeners have subscribed in their OnEnable.
/// </summary>
public class PlayerPrefStorageManager : MonoBehaviour
{
    public delegate void OnPlayerPrefStorageManagerLoaded();
    public static event OnPlayerPrefStorageManagerLoaded onPlayerPrefStorageManagerLoaded;

    private void Awake()
    {
        string path = Application.persistentDataPath + "/" + SteamUser.GetSteamID().ToString() + "-SystemPlayerDataForPrefs.conf";
        SystemPlayerDataForPrefs loaded = SerializationManager.Load(path) as SystemPlayerDataForPrefs;
        SystemPlayerDataForPrefs.current = loaded ?? new SystemPlayerDataForPrefs();
    }

    void Start()
    {
        onPlayerPrefStorageManagerLoaded?.Invoke();
    }

    public void SavePrefs()
    {
        SerializationManager.SavePrefs(SystemPlayerDataForPrefs.current);
    }
}
