/*
 * Serializable record of one placed object: indices, name, grid cell and size as ints, position as
 * floats, a save id, and nested seed profiles.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class BuiltGameObjectProfile
{
    public int index;
    public int itemIndex;
    public string name;
    public bool isPlacedByTable;
    public int X;
    public int Y;
    public int Height;
    public int Width;
    public float posX;
    public float posY;
    public bool isNotGarden;
    public int saveId;
    public List<SeedObjProfile> seedObjProfiles;

}
