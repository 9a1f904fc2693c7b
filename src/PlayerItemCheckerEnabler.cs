/*
 * When enabled, finds the current player through the player controller manager and re-enables its
 * PlayerItemChecker, giving it this object's item name, quantity and target object.
 */
using UnityEngine;

public class PlayerItemCheckerEnabler : MonoBehaviour
{
    public string ItemName;
    public int ItemQuantity;
    public GameObject ObjectToEnable;

    private void OnEnable()
    {

        PlayerControllerManager playerControllerManager = FindObjectOfType<PlayerControllerManager>();
        PlayerItemChecker playerItemChecker = playerControllerManager.playerController.GetComponent<PlayerItemChecker>();
        playerItemChecker.enabled = true;
        playerItemChecker.ItemName = ItemName;
        playerItemChecker.Quantity = ItemQuantity;
        playerItemChecker.ObjectToEnable = ObjectToEnable;
    }
}
