/// <summary>
/// Process-wide player state kept across scene loads, like PlatformManager.
/// </summary>
public static class PlayerStateManager
{
    public static bool hasInitialized;
}
