/*
 * Holds a crafted box's type, name and price as plain data.
 */
using UnityEngine;

public class CraftedBoxInfoManager : MonoBehaviour
{
    public int BoxType;
    public string Name;
    public int Price;

}
