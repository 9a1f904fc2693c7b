/*
 * Serializable totals for the green, red and blue skill points.
 */
using UnityEngine;

[System.Serializable]
public class SkillPointsProfile 
{
   public int GreenPoints;
   public int RedPoints;
   public int BluePoints;
}
