// A part of the main city: trees, rocks and crops (J22), extractors (J23), stockpiles (J24), the study table (J25), upgrades (J28).
using UnityEngine;

public static class CityGather
{
    public static void Build()
    {
    }

    // What the screen shows of this part, for `show`.
    public static void Show()
    {
    }
}
