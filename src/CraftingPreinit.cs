/*
 * On enable, prepares the referenced CraftingInitiator and listens for CustomerSpawner's forced
 * close after work; that close ends input, closes the initiator and hides its marker, and the
 * listener is removed on disable.
 */
using UnityEngine;

public class CraftingPreinit : MonoBehaviour
{
    public CraftingInitiator CraftingInitorObject;

    private void OnEnable()
    {
        CraftingInitorObject.HandleEnable();
        CustomerSpawner.forceCloseAfterWork += CustomerSpawner_forceCloseAfterWork;
    }

    private void CustomerSpawner_forceCloseAfterWork()
    {
        CraftingInitorObject.HandleInputEnd();
        CraftingInitorObject.HandleClose(true);
        CraftingInitorObject.HideMarkerFromWorkEnd();
    }

    private void OnDisable()
    {
        CustomerSpawner.forceCloseAfterWork -= CustomerSpawner_forceCloseAfterWork;
    }
}
