// Stand-in for the Steamworks.NET SteamManager script (global namespace; Steam client not available here).
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized = true;
}
