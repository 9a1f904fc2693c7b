// A part of the main city: the player's screens and the day: settings (J05), walking, running and attacking (J06), dropped items and gems (J08), the map (J09), pause (J10), death (J11), day and night (J14).
using UnityEngine;

public static class CityPlayer
{
    public static void Build()
    {
    }

    // What the screen shows of this part, for `show`.
    public static void Show()
    {
    }
}
