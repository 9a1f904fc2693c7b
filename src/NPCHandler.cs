/*
 * Holds an NPC's quest entries and updates them as dialogs finish: a matching, unfinished entry is
 * marked done, its required items are taken from the player's ItemManager, and the NPC may be sent
 * to a new location through a CharacterMover. HandleNpcQuest points the DialogManager at an
 * entry's dialog number, and HideDialog hands control back to the player. Trigger callbacks track
 * player contact, which counts only once the NPC has reached its day location.
 */
using UnityEngine;

public class NPCHandler : MonoBehaviour
{
    public bool isInDebug;
    public bool ShouldEnableOnDayLocation;
    public GameObject ParentObj;

    public DialogManager dialogManager;
    public CharacterController NPC;

    public bool isFirstRun;
    
    private bool isShowingDialog;

    public System.Collections.Generic.List<NPCQuestManager> nPCQuestManagers;
    private PlayerController playerController;

    private bool WaitingForNPCToComeToWork;
    private bool isPlayerInTouch;
    private bool shouldDisableFirstRun;

    private bool hasDialogNumUpdated;
    
    // Start is called before the first frame update
    void Start()
    {
        WaitingForNPCToComeToWork = true;
    }

    public void HandleDialogComplete(string QUEST_STRING)
    {
        // On the first run, entry 0 is marked done whatever quest name is passed, so the list must
        // have at least one entry while isFirstRun is set.
        if (isFirstRun)
        {
            nPCQuestManagers[0].isDone = true;
            isFirstRun = false;
        }
        else
        {
            for (int i = 0; i < nPCQuestManagers.Count; i++)
            {
                if (QUEST_STRING == nPCQuestManagers[i].QuestName)
                {
                    // Only entries flagged isNotDoneByNPCManager and not already done are
                    // processed, so a repeated completion of the same quest does not take items
                    // twice.
                    if (nPCQuestManagers[i].isNotDoneByNPCManager && !nPCQuestManagers[i].isDone)
                    {
                        nPCQuestManagers[i].isDone = true;
                    
                        //handle quest items
                        if (nPCQuestManagers[i].hasQuestItems)
                        {
                            // Takes ItemQuantity units of each quest item from the player.
                            foreach (var item in nPCQuestManagers[i].questItems)
                            {
                                playerController = FindObjectOfType<PlayerController>();
                                ItemManager itemManager = playerController.GetComponent<ItemManager>();
                                itemManager.RemoveItems(item.ItemName, item.ItemQuantity);
                            }
                        }
                    
                        //Shouldmove?
                        if (nPCQuestManagers[i].shouldMoveAfterQuest)
                        {
                            // The mover is searched on this object and its parents; without one,
                            // the move request is skipped.
                            CharacterMover characterMover = GetComponentInParent<CharacterMover>();
                            if (characterMover != null)
                            {
                                characterMover.SetMoveLocation(nPCQuestManagers[i].moveLocation);
                            }
                        }
                    
                    }   
                }
                
            }
        }
        
        // Completing a dialog always clears contact, so the player has to enter the trigger again
        // to be counted.
        isPlayerInTouch = false;
    }

    private bool hasAllItems()
    {
        int i = 0;
        // Picks the first entry that is not yet done; if every entry is done, i stays 0 and entry
        // 0's items are checked.
        for (int j = 0; j < nPCQuestManagers.Count; j++)
        {
            if (!nPCQuestManagers[j].isDone)
            {
                i = j;
                break;
            }
        }
        ItemManager itemManager = FindObjectOfType<PlayerController>().GetComponent<ItemManager>();
        bool hasAllItems = false;
        foreach (var item in itemManager.items)
        {
            foreach (var questItems in nPCQuestManagers[i].questItems)
            {
                if (questItems.ItemName == item.name)
                {
                    if (questItems.ItemQuantity <= item.quantity)
                    {
                        hasAllItems = true;
                    }
                    else
                    {
                        hasAllItems = false;
                    }
                }
            }
            
        }

        return hasAllItems;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Contact is recorded only when day-location gating is enabled and the NPC reports
            // that it has reached that location.
            if(ShouldEnableOnDayLocation && NPC.IsDayLocationReached())
            {
                isPlayerInTouch = true;
                hasDialogNumUpdated = false;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            isPlayerInTouch = false;
            hasDialogNumUpdated = false;
        }
    }

    public void ShowDialog()
    {
        // Acts only while a dialog is showing: with more dialogs left it just clears the showing
        // flag, otherwise on a first run it marks entry 0 done.
        if (isShowingDialog)
        {
            
            if (dialogManager.HasMoreDialogs())
            {
                isShowingDialog = !isShowingDialog;
                return;
            }
            shouldDisableFirstRun = true;
            if (isFirstRun)
            {
                nPCQuestManagers[0].isDone = true;
            }
            
        }
    }

    public void HideDialog()
    {
        playerController = FindObjectOfType<PlayerController>();
        // Falls back to the controller held by PlayerControllerManager when no PlayerController is
        // found in the scene.
        if (playerController == null)
        {
            playerController = FindObjectOfType<PlayerControllerManager>().playerController;
        }
        playerController.HandleDialogHiding();
        dialogManager.gameObject.SetActive(false);
        
    }

    // Adding the method to handle quest handling
    public void HandleNpcQuest(string questName)
    {
        foreach (var item in nPCQuestManagers)
        {
            // With duplicate quest names the last match sets the dialog number; no match leaves it
            // unchanged.
            if (item.QuestName == questName)
            {
                dialogManager.CurrentQuestDialogNumber = item.DialogNum;
            }
        }
    }
}

/// <summary>
/// Serializable so each NPC's quest list can be edited in the Inspector.
/// </summary>
[System.Serializable]
public class NPCQuestManager
{
    public string QuestName;
    public int DialogNum;
    
    public bool isDone;
    public bool isNotDoneByNPCManager;
    public bool hasQuestItems;
    public System.Collections.Generic.List<QuestItems> questItems;

    public bool shouldMoveAfterQuest;
    public bool shouldMoveWithCharacterController;
    public Transform moveLocation;
}
