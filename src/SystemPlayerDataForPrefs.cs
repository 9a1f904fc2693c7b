/// <summary>
/// The settings file's contents. Volumes are 0..1 (the settings scrollbars), Difficulty is 0..2.
/// LoadFromSave: 0 continue the saved game, 1 start fresh, 2 demo (no loading).
/// </summary>
[System.Serializable]
public class SystemPlayerDataForPrefs
{
    public static SystemPlayerDataForPrefs current;

    public int LoadFromSave = 1;
    public float MusicVolume = 0.5f;
    public float SFXVolume = 0.5f;
    public float BirdVolume = 0.5f;
    public float RainVolume = 0.5f;
    public int Difficulty = 1;
    public int ComeBackSuccess;
}
