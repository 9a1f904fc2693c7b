using UnityEngine;

/// <summary>
/// Process-wide values, kept across scene loads. Platform uses the codes PlatformDetector assigns.
/// </summary>
public static class PlatformManager
{
    public static int Platform;
    public static bool CanMakeSounds=false;
}
