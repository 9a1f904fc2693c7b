// A part of the main city: farming (J29), birds (J30), fishing (J31), the cat (J33), the meat deposit (J34), the forest zone with an enemy (J35).
using UnityEngine;

public static class CityFarm
{
    public static void Build()
    {
    }

    // What the screen shows of this part, for `show`.
    public static void Show()
    {
    }
}
