/*
 * Serializable per-item state keyed by name: a quantity and a current health value.
 */
using UnityEngine;

[System.Serializable]
public class ItemManagerProfile
{
   public string name;
   public int quantity;
   public int currentHealth;
}
