/*
 * Runs one tutorial step whenever its object is enabled. It turns the marker handler on or off and
 * may ask the customer spawner for a new bat customer. It then either ends the spawner's work or
 * advances the dialog manager's quest dialog number by one. HandleOrderComplete jumps that number
 * to CustomerEndDialogNum and re-enables the marker.
 */
using UnityEngine;

public class BatTutorialTriggerCustomer : MonoBehaviour
{
    public string TriggerName;
    public MarkerHandler markerHandler;
    public DialogManager dialogManager;

    public GameObject ParentBatObject;

    [Header("Whenever a customer is triggered")]
    public bool KeepMarkerAlive;
    public CustomerSpawner customerSpawner;

    public bool TriggerNewCustomer;
    public bool EndTutorial;
    public CustomerInstruction CustomerEntryInstruction;
    public CustomerInstruction CustomerEndInstruction;

    //This is used to increment the dialog when customer order is completed
    public int CustomerEndDialogNum;

    public void HandleOrderComplete()
    {
        Debug.Log("[TriggerName]: " + name);
        Debug.Log("[BatTutorialTriggerCustomer] [HandleOrderComplete] CustomerEndDialogNum: " + CustomerEndDialogNum);

        // Zero means no jump: the dialog number and the marker handler stay as they are.
        if (CustomerEndDialogNum!=0)
        {
            Debug.Log("HandleOrderComplete called");
            dialogManager.CurrentQuestDialogNumber = CustomerEndDialogNum;
            Debug.Log("dialogManager.CurrentQuestDialogNumber: " + dialogManager.CurrentQuestDialogNumber);
            markerHandler.enabled = true;
        }
    }


    private void OnEnable()
    {
        if (KeepMarkerAlive)
        {
            markerHandler.enabled = true;
        }
        else
        {
            markerHandler.enabled = false;
        }

        if (TriggerNewCustomer)
        {
            //Enable a customer
            customerSpawner.EnableNewBatCustomer(CustomerEntryInstruction, CustomerEndInstruction, ParentBatObject);

        }
        // Ending the tutorial and advancing the dialog are exclusive, so a step that ends the
        // tutorial leaves the dialog number unchanged.
        if (EndTutorial)
        {
            //Let customer spawner know that it should stop spawning customers.
            Debug.Log("End work called from Bat");
            customerSpawner.EndWork();
        }
        else
        {
            //Increment the dialog manager
            dialogManager.CurrentQuestDialogNumber++;
        }
    }
}
