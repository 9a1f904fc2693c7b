// A part of the main city: achievements (J44), devices (J46), the Steam overlay (J47), music (J48), the ending (J49), the demo (J50), dev mode (J51), swimming (J52), the cameras (J53), scene changes (J54), the blueprint (J55).
using UnityEngine;

public static class CityPlatform
{
    public static void Build()
    {
    }

    // What the screen shows of this part, for `show`.
    public static void Show()
    {
    }
}
