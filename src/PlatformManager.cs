/*
 * Global state shared by all scripts: Platform holds one of the Platforms codes, and CanMakeSounds
 * starts false.
 */
using UnityEngine;

public static class PlatformManager
{
    public static int Platform;
    public static bool CanMakeSounds=false;
    public static class Platforms { public const int Windows = 0, Mac = 1, Switch = 2, PlayStation = 3, Xbox = 4, AndroidTouch = 5; }
}
