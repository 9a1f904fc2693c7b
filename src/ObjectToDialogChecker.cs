/*
 * When the player enters the trigger while the dialog is at the success or the fail step, the
 * dialog is set to the success step if the player holds at least ItemQuantity of ItemName, and to
 * the fail step otherwise. Because of this, entering again after gaining or losing items switches
 * the dialog between the two steps.
 */
using UnityEngine;

public class ObjectToDialogChecker : MonoBehaviour
{
    public DialogManager dialogManager;
    public int SuccessDialogNumber;
    public int FailDialogNumber;

    [Header("ItemInfo")]
    public string ItemName;
    public int ItemQuantity;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only while the dialog is at this quest step: once it has moved on, it is left there.
        int current = dialogManager.CurrentQuestDialogNumber;
        if (collision.CompareTag("Player") && (current == SuccessDialogNumber || current == FailDialogNumber))
        {
            PlayerController playerController = FindObjectOfType<PlayerController>();
            ItemManager itemManager = playerController.GetComponent<ItemManager>();

            // For example, with ItemQuantity 3, holding 2 selects FailDialogNumber.
            if (itemManager.hasItem(ItemName) && itemManager.GetItemQuantity(ItemName) >= ItemQuantity)
            {
                dialogManager.CurrentQuestDialogNumber = SuccessDialogNumber;
            }
            else
            {
                dialogManager.CurrentQuestDialogNumber = FailDialogNumber;
            }
        }
    }

    
}
