/*
 * Lets the player start the weekly sermon by holding Interact inside this trigger on the right
 * day. Entering enables the input; on DayAvailable, if no sermon has run yet, it shows the
 * progress panel and sets isOn. Update then adds held time to the key progress bar until
 * SermonStarterTime is reached. Starting hides the player and shows the preacher, spawner and
 * bats; after SermonTimer it lights the scene and starts the preaching animation. StopSermon
 * restores the player, tells the spawner to finish, and updates tasks, achievements and analytics.
 */
using System;
using UnityEngine;


using System.Collections;
using System.Collections.Generic;
using UnityEngine.Localization;

public class SermonStarter : MonoBehaviour
{
    public GameObject SermonStarterPanel;

    public float SermonStarterTime = 1f;
    /// <summary>
    /// Seconds Interact has been held; reset to 0 on release and when the sermon starts.
    /// </summary>
    float SermonStarterProgress = 1f;

    /// <summary>
    /// Set when a sermon starts and cleared only by ResetSermonDoneForWeek, which allows one sermon
    /// in between.
    /// </summary>
    public bool isSermonDoneForTheWeek;

    public int DayAvailable;


    [Header("Sermon Objects")]
    public GameObject SermonPlayer;
    public GameObject SermonLight;
    public GameObject PeopleSpawner;

    public float SermonTimer;

    [Header("Bats")]
    public List<GameObject> BatGameObjects;

    public GameObject TutorialIndicator;

    bool isOn;

    KeyProgressManager keyProgressManager;

    PlayerController playerController;

    GameObject Player;

    PlayerInputActions playerInputActions;

    bool hasInteractionStarted;

    public delegate void OnHandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue);
    /// <summary>
    /// Static, so any listener receives sermon analytics from every SermonStarter.
    /// </summary>
    public static event OnHandleAnalytics onHandleAnalytics;
    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }
    void Start()
    {
        // Starts at 0, whatever the field initializer says.
        SermonStarterProgress = 0;
        playerInputActions.SermonStarter.Interact.started += Interact_started;
        playerInputActions.SermonStarter.Interact.canceled += Interact_canceled;

    }

    private void OnEnable()
    {
        
    }

    private void Interact_canceled(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {
        if (isOn)
        {
            // Releasing before the hold completes discards progress, so the full SermonStarterTime
            // must be held in one go.
            keyProgressManager.SetProgress(0);
            SermonStarterProgress = 0f;

            hasInteractionStarted = false;
           

           
        }

    }

    private void Interact_started(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {

        if (isOn)
        {
            hasInteractionStarted = true;
        }
                 


    }

    // Update is called once per frame
    void Update()
    {

        if (isOn)
        {
            if(hasInteractionStarted)
            {
                // Progress grows by real seconds each frame; with SermonStarterTime 1, about 60
                // held frames at 60 fps start the sermon.
                SermonStarterProgress += Time.deltaTime;
                keyProgressManager.SetProgress(SermonStarterProgress);

                if (SermonStarterProgress >= SermonStarterTime)
                {
                    keyProgressManager.SetProgress(0);
                    SermonStarterProgress = 0f;
                    // Clearing isOn stops further progress, so StartSermon runs once per entry.
                    isOn = false;
                    isSermonDoneForTheWeek = true;
                    StartSermon();
                }
            }           

        }

       

        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {

            // Input is enabled on every player entry, even when the sermon is unavailable; isOn
            // decides whether a hold counts.
            playerInputActions.SermonStarter.Enable();

            // The day must match exactly and the week's sermon must not be done; otherwise a
            // localized notice explains which condition failed.
            if (FindObjectOfType<WeekManager>().CurrentDay == DayAvailable)
            {
                if (isSermonDoneForTheWeek == false)
                {
                    SermonStarterPanel.SetActive(true);
                    isOn = true;
                    playerController = FindObjectOfType<PlayerController>();
                    Player = playerController.gameObject;

                    playerController.BlockAttack();

                    keyProgressManager = SermonStarterPanel.GetComponentInChildren<KeyProgressManager>();
                }
                else
                {
                    LocalizedString message = new LocalizedString("MainCityUI", "SermonAlreadyDoneMessage");
                    FindObjectOfType<BatNotificationManager>().ShowNotification(message.GetLocalizedString());
                }


            }
            else
            {
                LocalizedString message = new LocalizedString("MainCityUI", "SermonUnavailableMessage");
                FindObjectOfType<BatNotificationManager>().ShowNotification(message.GetLocalizedString());
                

            }
               

            
            
            
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Input is disabled when any collider leaves, before the player tag is checked.
        playerInputActions.SermonStarter.Disable();
        if (collision.CompareTag("Player"))
        {
            SermonStarterPanel.SetActive(false);
            isOn = false;
            playerController = FindObjectOfType<PlayerController>();
            if (playerController != null)
            {
                Player = playerController.gameObject;

            }
        }        
    }

    public void ResetSermonDoneForWeek()
    {
        isSermonDoneForTheWeek = false;
        
    }

    void ShowNotification(string message)
    {
        FindObjectOfType<BatNotificationManager>().ShowNotification(message);
    }

    void StartSermon()
    {
        TutorialIndicator.SetActive(false);
        playerController = FindObjectOfType<PlayerController>();
        // Player is cached so StopSermon can reactivate it, since FindObjectOfType does not find
        // inactive objects.
        Player = playerController.gameObject;
        playerController.gameObject.SetActive(false);
        ShowSermonPlayerAndCustomers();
        ShowBats();
        hasInteractionStarted = false;

        
    }

    void ShowBats()
    {
        foreach (GameObject bat in BatGameObjects)
        {
            bat.SetActive(true);
        }
    }

    /// <summary>
    /// Bats are not deactivated; each CharacterMover found under a bat is told to reset its
    /// destination.
    /// </summary>
    void HideBats()
    {
        
        foreach (GameObject bat in BatGameObjects)
        {
            CharacterMover characterMover = bat.GetComponentInChildren<CharacterMover>();
            if (characterMover != null)
            {
                characterMover.ResetDestination();
            }

        }
    }

    void ShowSermonPlayerAndCustomers()
    {
        SermonPlayer.SetActive(true);
        PeopleSpawner.SetActive(true);
        
        StartCoroutine(StartSermonOperations());
        // The integer Range excludes 7, so the announcement key is 1 to 6 in the
        // SermonAnnoucements table.
        int RandomMessage = UnityEngine.Random.Range(1, 7);
       
        
        LocalizedString message = new LocalizedString("SermonAnnoucements", RandomMessage.ToString());


        ShowNotification(message.GetLocalizedString());
        
    }

    IEnumerator StartSermonOperations()
    {
        // The light and the preaching animation start SermonTimer seconds after the sermon begins.
        yield return new WaitForSeconds(SermonTimer);
        SermonLight.SetActive(true);
        
        SermonPlayer.GetComponent<Animator>().SetTrigger("StartSermon");
       
    }

    public void StopSermon()
    {
        SermonPlayer.SetActive(false);
        SermonLight.SetActive(false);
        // Relies on the Player reference cached in StartSermon.
        Player.SetActive(true);
        PeopleSpawner.GetComponent<SermonPeopleSpawner>().StopSermon();
        HideBats();
        FindObjectOfType<TaskManager>().CompleteTask("031");
        StartCoroutine(UpdateChurchProbabilityTracker());

        AchievementTracker achievementTracker = FindObjectOfType<AchievementTracker>();
        achievementTracker.HandleSermonEnd();
        // The value sent is SermonsCount as read after HandleSermonEnd has run.
        HandleAnalytics("SERMONEND", "TimesPerformed", achievementTracker.SermonsCount.ToString());
    }

    IEnumerator UpdateChurchProbabilityTracker()
    {
        // After 10 seconds, the next sermon gets 2 more base people and 0.02 more blood chance,
        // each capped; for example, PeopleToSpawn 9 with a maximum of 10 becomes 10, not 11.
        yield return new WaitForSeconds(10);
        ChurchProbabilityTracker churchProbabilityTracker = FindObjectOfType<ChurchProbabilityTracker>();

        churchProbabilityTracker.PeopleToSpawn += 2;
        churchProbabilityTracker.PeopleToSpawn = Mathf.Min(churchProbabilityTracker.PeopleToSpawn, churchProbabilityTracker.MaxPeopleToSpawn);

        churchProbabilityTracker.BloodOfFaithSpawnProbability += 0.02f;
        churchProbabilityTracker.BloodOfFaithSpawnProbability = Mathf.Min(churchProbabilityTracker.BloodOfFaithSpawnProbability, churchProbabilityTracker.MaxBloodOfFaithSpawnProbability);
    }

    void HandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue)
    {
        onHandleAnalytics?.Invoke(CustomEventName, CustomEventKey, CustomEventValue);
    }
}
