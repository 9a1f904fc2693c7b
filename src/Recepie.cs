/*
 * Serializable recipe data: output name, sprite, cook time, quantity, prefab, ingredients,
 * visibility and skill-point rewards; RecepieItem describes one ingredient and its amount.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class Recepie
{
    public string RecepieName;
    public Sprite RecepieSprite;
    public float TimeToCook;
    public int RecepieQuantity=1;
    public GameObject RecepiePrefab;
    public RecepieItem[] recepieItems;
    public bool isVisible;
    public List<ExtractedSkillPoints> extractedSkillPoints;
}

[System.Serializable]
public class RecepieItem
{
    public string ItemName;
    public int ItemQuantity;
    public Sprite ItemSprite;
}
