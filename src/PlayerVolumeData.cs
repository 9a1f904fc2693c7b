/// <summary>
/// Serializable holder for one music volume float; no range is enforced.
/// </summary>
[System.Serializable]
public class PlayerVolumeData
{
    public float MusicVolume;
}
