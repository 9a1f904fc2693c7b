/*
 * Holds plain data classes for items. Item is a full item definition: health, eating gains,
 * prefab, research links and save flags. LightItem keeps only name, quantity and current health.
 * ResearchItem pairs a name with a ResearchItemType.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable lets Unity save these classes and show them in the inspector.
/// </summary>
[Serializable]
public class Item
{
    public string name;
    public int quantity;
    public Sprite sprite;
    public bool canBeCrafted;
    public bool isSeed;

    /// <summary>
    /// Header only groups the fields below it in the inspector.
    /// </summary>
    [Header("Item Health")]
    public int healthPerUse;
    public int totalHealth;
    public int SpaceRequired;

    [Header("Can be Eaten")]
    public bool isEdible;
    public int HealthGainedAfterEating;
    public int StaminaGainedAfterEating;
    public GameObject ItemPrefab;
    public int SkillPointNum;
    public ResearchItem[] itemsResearched;
    [Header("BuyProperty")]
    public bool isPermaItem;

    [Header("SaveSystem")]
    public bool isHiddenByBuy;
    public bool hasBeenResearched;

    [Header("Research")]
    public string Description = "";
}
[Serializable]
public class LightItem
{
    public string name;
    public int quantity;
    public int currentHealth;
}

[Serializable]
public class ResearchItem
{
    public string name;
    public ResearchItemType type;
}
