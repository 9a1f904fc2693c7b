/*
 * Runs a bird's repeated bites on one crafting item. A target and its health are copied in,
 * StartEating begins a timed chain where each bite waits EatTimeout and costs 0.1 health, and
 * StopEating ends the chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BirdEatingFruitsAndVegetables : MonoBehaviour
{
    public bool isEating;
    public float EatTimeout;
    private float CurrentEatTimeout;
    private GameObject FruitAndVegetableGameObject;
    public float ItemHealth;

    void DamageFruitsAndVegetable()
    {
        if (FruitAndVegetableGameObject == null || isEating == false)
        {
            Debug.Log("FruitAndVegetableGameObject is NULL");
            return;
        }
        ItemHealth -= 0.1f;
        if (ItemHealth <= 0)
        {
            FruitAndVegetableGameObject.GetComponent<CraftingItem>().HandleDestroyByAttackBird();
        }
        // Rescheduling here is what keeps the bites going; StopEating's StopAllCoroutines is what
        // breaks the loop.
        StartCoroutine(HandleEating());

    }

    public void SetFruitsAndVegetablesManager(GameObject gm)
    {
        // A null target returns early and keeps any earlier target and health.
        if (gm == null)
        {
            return;
        }
        FruitAndVegetableGameObject = gm;
        CraftingItem CraftingItemObj = gm.GetComponent<CraftingItem>();

        ItemHealth = CraftingItemObj.Health;

    }


    public void StartEating()
    {
        isEating = true;
        StartCoroutine(HandleEating());
    }

    IEnumerator HandleEating()
    {
        yield return new WaitForSeconds(EatTimeout);
        DamageFruitsAndVegetable();

    }

    public void StopEating()
    {
        isEating = false;
        StopAllCoroutines();
    }
}
