/*
 * Serializable fuel definition: name, burn time, sprite and a visibility flag.
 */
using UnityEngine;


[System.Serializable]
public class Fuel
{
    public string FuelName;
    public float FuelBurnTime;
    public Sprite FuelSprite;
    public bool isVisible;
}
