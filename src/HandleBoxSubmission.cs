/*
 * Pays the player for stocked boxes each time the character leaves the day location. A
 * once-a-second loop notices that departure and runs HandleSendingMoney a single time per
 * departure. Each stockpile with a box and a positive price gives up its box and pays the player.
 * If anything was paid, it records achievements, shows a localized money notice, completes and
 * schedules tasks by the collection's TotalAvailable, advances the quest dialog, and fires NPC
 * quests after 6 and 20 boxes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class HandleBoxSubmission : MonoBehaviour
{
    public List<BoxStockPileManager> boxStockPileManagers;
    public DialogManager dialogManager;
    public BoxStockPileCollection boxStockPileCollection;
    private CharacterController characterController;
    /// <summary>
    /// Stays true while the character remains away, so one departure pays out only once.
    /// </summary>
    private bool hasHandledBoxSubmission = false;
    /// <summary>
    /// Counts boxes paid since Start; the NPC quest thresholds are checked against it.
    /// </summary>
    private int numberOfTimesBoxesHaveBeenSubmitted = 0;
    private bool shouldCountMoreBoxes = true;

    // Start is called before the first frame update
    void Start()
    {
        shouldCountMoreBoxes = true;
        numberOfTimesBoxesHaveBeenSubmitted = 0;
        characterController = GetComponent<CharacterController>();
        StartCoroutine(HandleBoxSubmissionCheck());
    }

    IEnumerator HandleBoxSubmissionCheck()
    {
        yield return new WaitForSeconds(1);
        // The flag resets only after the character is back, which re-arms payment for the next
        // departure.
        if (characterController.HasLeftDayLocation)
        {
            if (!hasHandledBoxSubmission) 
            { 
                HandleSendingMoney();
                hasHandledBoxSubmission = true;
            }
        } else
        {
            hasHandledBoxSubmission = false;
        }
        StartCoroutine(HandleBoxSubmissionCheck());
    }

    /// <summary>
    /// Stores the running count in the collection. When it reaches TotalAvailable and
    /// TotalAvailable is 1, 3, 5, 9 or 12, the matching task is completed and the count restarts at
    /// 0. For 2, 4 or any other value, it keeps accumulating.
    /// </summary>
    private void handleTasks(int totalBoxSubmission) {
        boxStockPileCollection.AlreadySubmitted = totalBoxSubmission;
        if (boxStockPileCollection.AlreadySubmitted >= boxStockPileCollection.TotalAvailable)
        {
            switch (boxStockPileCollection.TotalAvailable)
            {
                case 2:
                case 4:
                    break;
                case 1:
                    FindObjectOfType<TaskManager>().CompleteTask("011");
                    boxStockPileCollection.AlreadySubmitted = 0;
                    break;
                case 3:
                    FindObjectOfType<TaskManager>().CompleteTask("017");
                    boxStockPileCollection.AlreadySubmitted = 0;
                    break;
                case 5:
                    FindObjectOfType<TaskManager>().CompleteTask("018");
                    boxStockPileCollection.AlreadySubmitted = 0;
                    break;
                case 9:
                    FindObjectOfType<TaskManager>().CompleteTask("019");
                    boxStockPileCollection.AlreadySubmitted = 0;
                    break;
                case 12:
                    FindObjectOfType<TaskManager>().CompleteTask("020");
                    boxStockPileCollection.AlreadySubmitted = 0;
                    break;
            }
        }
    }

    private void HandleSendingMoney()
    {
        bool AtleastOneBoxSubmitted = false;
        // Starts from the count already stored in the collection, so progress carries over between
        // trips. For example, with AlreadySubmitted 2 and TotalAvailable 3, one paid box makes 3.
        // That completes task "017" and schedules "049".
        int totalBoxSubmission = boxStockPileCollection.AlreadySubmitted;
        int totalBoxesSubmitted = 0;
        int totalMoney = 0;

        foreach (var item in boxStockPileManagers)
        {
            if (item.hasBox)
            {
                int itemPrice = item.Price;
                if (itemPrice > 0)
                {
                    item.UseBox();
                    totalBoxesSubmitted++;
                    totalBoxSubmission++;
                    numberOfTimesBoxesHaveBeenSubmitted++;
                    totalMoney += itemPrice;
                    PlayerController playerController = FindObjectOfType<PlayerController>();
                    // Falls back to the manager's reference when FindObjectOfType finds no active
                    // PlayerController.
                    if (playerController == null)
                    {
                        playerController = FindObjectOfType<PlayerControllerManager>().playerController;
                    }
                    playerController.AddMoney(itemPrice);
                    AtleastOneBoxSubmitted = true;
                }
            }
        }
        // Returns early when nothing was paid, so no notification, task or dialog change happens.
        if (AtleastOneBoxSubmitted && totalBoxSubmission > 0 && totalMoney > 0)
        {
            FindObjectOfType<AchievementTracker>().HandleTotalBoxesSubmitted(totalBoxesSubmitted);
            FindObjectOfType<AchievementTracker>().HandleMoneyEarned(totalMoney);

            // The dictionary supplies the totalMoney value to the localized entry's text.
            LocalizedString moneyMessource = new LocalizedString("MainCityUI", "box_money_confirmation");
            moneyMessource.Arguments = new[] { new Dictionary<string, string>
        {
            {"totalMoney", totalMoney.ToString()}
        } };
            HandleBatNotification(moneyMessource.GetLocalizedString());
            // Uses the same threshold and case values as handleTasks, so each completed task is
            // followed by a new one shown 10 s later.
            HandleBoxSubmissionTasks(totalBoxSubmission);
        } else
        {
            return;
        }

        handleTasks(totalBoxSubmission);

        // Compares the local total, not the collection count that handleTasks may have reset. The
        // dialog index is moved up by one and capped at the last dialog. With 4 dialogs, index 2
        // becomes 3, and 3 stays 3.
        if (totalBoxSubmission > 0 && boxStockPileCollection.TotalAvailable <= totalBoxSubmission)
        {
            if (dialogManager.CharacterDialogs.Length-1 >= dialogManager.CurrentQuestDialogNumber)
            {
                dialogManager.CurrentQuestDialogNumber++;
                if (dialogManager.CurrentQuestDialogNumber >= dialogManager.CharacterDialogs.Length)
                {
                    dialogManager.CurrentQuestDialogNumber = dialogManager.CharacterDialogs.Length - 1;
                }
            }
        }

        if (AtleastOneBoxSubmitted)
        {
            if (shouldCountMoreBoxes)
            {
                // From 6 boxes up to 19, every trip that pays sends SUBMITTED_FIRST_BATCH again.
                // At 20 or more, SUBMITTED_20_BATCH is sent once and counting for these quests
                // stops.
                if (numberOfTimesBoxesHaveBeenSubmitted >= 20)
                {
                    shouldCountMoreBoxes = false;
                    GetComponent<NPCHandler>().HandleNpcQuest("SUBMITTED_20_BATCH");
                }
                else if (numberOfTimesBoxesHaveBeenSubmitted >= 6)
                {
                    GetComponent<NPCHandler>().HandleNpcQuest("SUBMITTED_FIRST_BATCH");
                }
            }
        }
    }

    private void HandleBoxSubmissionTasks(int totalBoxSubmission)
    {
        if (totalBoxSubmission >= boxStockPileCollection.TotalAvailable)
        {
            switch (boxStockPileCollection.TotalAvailable)
            {
                case 2:
                case 4:
                    break;
                case 1:
                    StartCoroutine(ShowNewTaskMessage("033"));
                    break;
                case 3:
                    StartCoroutine(ShowNewTaskMessage("049"));
                    break;
                case 5:
                    StartCoroutine(ShowNewTaskMessage("050"));
                    break;
                case 9:
                    StartCoroutine(ShowNewTaskMessage("051"));
                    break;
                case 12:
                    StartCoroutine(ShowNewTaskMessage("052"));
                    break;
            }
        }
    }


    IEnumerator ShowNewTaskMessage(string taskID)
    {
        yield return new WaitForSeconds(10);
        FindObjectOfType<TaskManager>().ShowTask(taskID);
    }

    private void HandleBatNotification(string message)
    {
        FindObjectOfType<BatNotificationManager>().ShowNotification(message);
    }

    private void HandleNotification(string message)
    {
        FindObjectOfType<ConsumtionNotificationManager>().ShowNotifications(message);
    }
}
