/*
 * Acts as a one-shot switch: each activation puts the CraftingInitiator into fuel mode, starts its
 * input and enables it, then deactivates itself.
 */
using UnityEngine;

public class FuelManager : MonoBehaviour
{
    public CraftingInitiator craftingInitiator;
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnEnable()
    {
        craftingInitiator.isInFuelMode = true;
        craftingInitiator.HandleInputStart();
        craftingInitiator.HandleEnable();
        gameObject.SetActive(false);
    }
}
