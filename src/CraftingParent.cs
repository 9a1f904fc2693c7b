/*
 * Tracks whether the player is inside this station's trigger and forwards enter and exit to a
 * child CraftingInitiator. A static onNewTouch event makes every CraftingParent drop its touch
 * flag and disable its MarkerHandler whenever the player enters any one of them.
 */
using Cinemachine;
using UnityEngine;

public class CraftingParent : MonoBehaviour
{
    public delegate void OnNewTouch();
    public static event OnNewTouch onNewTouch;
    public bool isPlayerInTouch;

    private void Start()
    {
        isPlayerInTouch = false;
        onNewTouch += CraftingParent_onNewTouch;
    }



    private void CraftingParent_onNewTouch()
    {
        try
        {
            isPlayerInTouch = false;
            MarkerHandler markerHandler = GetComponent<MarkerHandler>();
            if (markerHandler != null)
            {
                markerHandler.DisableScript();
            }
        }catch(System.Exception e)
        {
            Debug.Log("Crafting Parent throws Errror: "+e);
        }
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // Raised before this station's flags are set, so the reset reaches every station, this
            // one included, and then only this one ends up marked as touched.
            onNewTouch?.Invoke();
            CraftingInitiator crafting = GetComponentInChildren<CraftingInitiator>();
            if (crafting != null)
            {
                crafting.isPlayerInTouch = true;
                crafting.HandleInputStart();
            }
            isPlayerInTouch = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            isPlayerInTouch = false;
            CraftingInitiator crafting = GetComponentInChildren<CraftingInitiator>();
            if (crafting != null)
            {
                crafting.StopCrafting();
                crafting.HandleInputEnd();
            }
        }
    }
}
