// A part of the main city: the coop (J32), a workplace with its shift (J36), the food stall (J37), the church with its gift table and sermon (J38), the bus stop (J41).
using UnityEngine;

public static class CityWork
{
    public static void Build()
    {
    }

    // What the screen shows of this part, for `show`.
    public static void Show()
    {
    }
}
