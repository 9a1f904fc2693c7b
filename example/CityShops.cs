// A part of the main city: the NPC with dialogs and a quest with its arrow (J17, J18), the shop (J20), a crafting station (J21), a chest (J26), a placement table (J27), the unlock screen (J45).
using UnityEngine;

public static class CityShops
{
    public static void Build()
    {
    }

    // What the screen shows of this part, for `show`.
    public static void Show()
    {
    }
}
