using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Requirements and result of one upgrade level.
/// </summary>
[System.Serializable]
public class UpgradeItem
{
    public List<LightItem> items;

    public Sprite upgradeSprite;

    public int UpgradeLevel;

    //Activate this every time on upgrade
    public GameObject GameObjectToActivate;
}
