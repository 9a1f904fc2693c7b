/*
 * Serializable counts of cakes and juice, both 0 on a new instance.
 */
using UnityEngine;

[System.Serializable]
public class GiftTableProfile
{
  public int TotalCakes;
  public int TotalJuice;
}
