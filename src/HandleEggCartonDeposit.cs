/*
 * Pays the player for stockpiled egg cartons each time their character leaves the day location,
 * then advances tasks, mayor dialog and NPC quests by how many cartons have been handed in. A
 * self-repeating check once a second watches the character controller and runs HandleSendingMoney
 * a single time per departure. Payment adds 500 per carton, empties the pile, and stores the
 * running total back into the stockpile through handleTasks, which completes the task for that
 * band. HandleSendingMoney then picks the dialog number and the next task to show from the same
 * bands.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HandleEggCartonDeposit : MonoBehaviour
{
    public bool DEBUG_HandleSendingMoney;

    private CharacterController characterController;

    public DialogManager dialogManager;

    public EggCartonStockPileCollection eggCartonStockPileCollection;

    private bool hasHandledBoxSubmission = false;
    private int numberOfTimesBoxesHaveBeenSubmitted = 0;
    private void Start()
    {
        shouldCountMoreBoxes = true;
        numberOfTimesBoxesHaveBeenSubmitted = 0;
        characterController = GetComponent<CharacterController>();

        // The check starts a second after Start and then repeats every second.
        StartCoroutine(CheckForCharacterController());
    }

    IEnumerator CheckForCharacterController()
    {
        yield return new WaitForSeconds(1f);
        // hasHandledBoxSubmission stays true until the character is back, so a departure lasting
        // many polls pays once; returning resets it for the next departure.
        if (characterController.HasLeftDayLocation)
        {
            if (hasHandledBoxSubmission == false)
            {
                HandleSendingMoney();
                hasHandledBoxSubmission = true;
            }
        }
        else
        {
            hasHandledBoxSubmission = false;
        }
        StartCoroutine(CheckForCharacterController());
    }


    /// <summary>
    /// Stores the running total back, then completes the task for its band: 1-4, 5-15, 16-36, 37 on.
    /// </summary>
    private void handleTasks(int totalBoxSubmission)
    {
        eggCartonStockPileCollection.AlreadySubmitted = totalBoxSubmission;
        // When TotalEggCartons is 0 here, this is just the stored total; 3 earlier plus 4 new
        // gives 7, which falls in the 5 to 15 band.
        int totalTaskSubmissions = eggCartonStockPileCollection.TotalEggCartons + eggCartonStockPileCollection.AlreadySubmitted;
        Debug.Log("EGGDEPOSIT totalTaskSubmissions: " + totalTaskSubmissions);

        FindObjectOfType<AchievementTracker>().HandleEggDeposit(totalTaskSubmissions);

        // Zero cartons matches no band, leaving the tasks and the pile untouched.
        if (totalTaskSubmissions > 0 && totalTaskSubmissions < 5)
        {
            FindObjectOfType<TaskManager>().CompleteTask("056");
            eggCartonStockPileCollection.TotalEggCartons = 0;

        }
        else if (totalTaskSubmissions >= 5 && totalTaskSubmissions < 16)
        {
            FindObjectOfType<TaskManager>().CompleteTask("057");
            eggCartonStockPileCollection.TotalEggCartons = 0;

        }
        else if (totalTaskSubmissions >= 16 && totalTaskSubmissions < 37)
        {
            FindObjectOfType<TaskManager>().CompleteTask("058");
            eggCartonStockPileCollection.TotalEggCartons = 0;

        }
        else if (totalTaskSubmissions >= 37)
        {
            FindObjectOfType<TaskManager>().CompleteTask("059");
            eggCartonStockPileCollection.TotalEggCartons = 0;

        }

    }
    private bool shouldCountMoreBoxes = true;

    void HandleSendingMoney()
    {
        bool hasSentMoney = false;

        // The stockpile's AlreadySubmitted is the running total from earlier payouts, so totals
        // grow across departures.
        int totalBoxSubmission = eggCartonStockPileCollection.AlreadySubmitted;
        int totalMoneyDeposit = 0;


        // With no cartons in the pile nothing is paid, and none of the task, dialog or quest steps
        // run.
        if (eggCartonStockPileCollection.TotalEggCartons > 0)
        {
            totalBoxSubmission += eggCartonStockPileCollection.TotalEggCartons;
            int moneyPerBox = 500;
            // Four cartons pay 4 × 500 = 2000.
            totalMoneyDeposit += (moneyPerBox * eggCartonStockPileCollection.TotalEggCartons);
            numberOfTimesBoxesHaveBeenSubmitted += eggCartonStockPileCollection.TotalEggCartons;
            // The count is read before UseEggCartons, so the payment and totals use the cartons
            // being handed in.
            eggCartonStockPileCollection.UseEggCartons();
            var playerController = FindObjectOfType<PlayerController>();
            if (playerController == null)
            {
                // Falls back to the manager's controller when no PlayerController is found in the
                // scene.
                playerController = FindObjectOfType<PlayerControllerManager>().playerController;
            }
            playerController.AddMoney(totalMoneyDeposit);
            hasSentMoney = true;

            if (totalBoxSubmission > 0)
            {
                var localizeStringMoney = new UnityEngine.Localization.LocalizedString() { TableReference = "MainCityUI", TableEntryReference = "egg_money_confirmation" };
                localizeStringMoney.Arguments = new object[] { new Dictionary<string, string> { { "totalMoney", totalMoneyDeposit.ToString() } } };
                HandleBatNotification(localizeStringMoney.GetLocalizedString());
                FindObjectOfType<AchievementTracker>().HandleMoneyEarned(totalMoneyDeposit);

            }


            // UseEggCartons has already emptied the pile, so this is the running total.
            int totalTaskSubmissions = eggCartonStockPileCollection.TotalEggCartons + totalBoxSubmission;
            handleTasks(totalBoxSubmission);

            // Each band sets the mayor's dialog step and queues the next task to appear ten
            // seconds later.
            if (totalTaskSubmissions > 0 && totalTaskSubmissions < 5)
            {
                dialogManager.CurrentQuestDialogNumber = 2;

                StartCoroutine(ShowNewTaskMessage("062"));
                

            }
            else if (totalTaskSubmissions >= 5 && totalTaskSubmissions < 16)
            {
                dialogManager.CurrentQuestDialogNumber = 3;
                StartCoroutine(ShowNewTaskMessage("063"));
                

            }
            else if (totalTaskSubmissions >= 16 && totalTaskSubmissions < 37)
            {
                dialogManager.CurrentQuestDialogNumber = 4;

                StartCoroutine(ShowNewTaskMessage("065"));

            }
            else if (totalTaskSubmissions >= 37)
            {
                dialogManager.CurrentQuestDialogNumber = 5;

                TaskManager taskManager = FindObjectOfType<TaskManager>();

                // In the top band, dialog step 6 applies once task 066 is done; until then the
                // task is shown again after the delay.
                foreach (var task in taskManager.singleTasks)
                {
                    if (task.id == "066")
                    {
                        if (task.isDone == true)
                        {
                            dialogManager.CurrentQuestDialogNumber = 6;
                        }
                        else
                        {
                            StartCoroutine(ShowNewTaskMessage("066"));
                        }


                    }
                }
                

            }
            
            if(hasSentMoney && shouldCountMoreBoxes == true)
            {
                // Counts the cartons paid in this component's lifetime.
                if(numberOfTimesBoxesHaveBeenSubmitted >= 20)
                {

                    shouldCountMoreBoxes = false;
                    GetComponent<NPCHandler>().HandleNpcQuest("SUBMITTED_20_BATCH");
                    return;
                }else if(numberOfTimesBoxesHaveBeenSubmitted >= 6)
                {
                    GetComponent<NPCHandler>().HandleNpcQuest("SUBMITTED_FIRST_BATCH");
                    return;
                }
            }


           
        }





    }
    IEnumerator ShowNewTaskMessage(string taskID)
    {
        yield return new WaitForSeconds(10f);
        // TaskManager is looked up after the delay, so this uses whichever instance is in the
        // scene then.
        FindObjectOfType<TaskManager>().ShowTask(taskID);
        
    }
    void HandleBatNotification(string message)
    {
       FindObjectOfType<BatNotificationManager>().ShowNotification(message);
    }
    void HandleNotification(string message)
    {
        FindObjectOfType<ConsumtionNotificationManager>().ShowNotifications(message);
    }

    
}
