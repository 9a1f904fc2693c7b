// A part of the main city: prompts (J15), notifications (J16), tasks and quests (J18), the tutorials (J19).
using UnityEngine;

public static class CityGuide
{
    public static void Build()
    {
    }

    // What the screen shows of this part, for `show`.
    public static void Show()
    {
    }
}
