// A part of the main city: the library (J39), box and egg-carton payouts (J40), buildings' doors (J42), the NPCs' routines (J43).
using UnityEngine;

public static class CityLife
{
    public static void Build()
    {
    }

    // What the screen shows of this part, for `show`.
    public static void Show()
    {
    }
}
