using System;
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//EntryScreenOptionsSelector

public class EntryScreenOptionsSelector : MonoBehaviour
{
    /// <summary>
    /// Minus one means no option has been highlighted yet, so the first move has nothing to
    /// deselect.
    /// </summary>
    private int OldSelected = -1;

    public bool isDemo;
    public bool isForXBox;
    public int SelectedOption;
    public List<GameObject> optionsGameObject;
    public float TimeDelay;
    public GameObject CreditsScreen;
    public GameObject SettingsScreen;
    public GameObject NewGameConfirmPanel;
    float CurrentTimeDelay = 0;
    public bool isReady;
    private AudioSource audioSource;
    private bool isOnNewScreen;

    private PlayerInputActions playerInputActions;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    // Start is called before the first frame update
    void Start()
    {
        // In the demo, option 0 (continue) is hidden, and navigation later clamps the selection to
        // start at 1.
        if (isDemo)
        {
            Debug.Log("Demo Operation Sets Flags");
            optionsGameObject[0].SetActive(false);
        }

        CurrentTimeDelay = 0;
        audioSource = GetComponent<AudioSource>();
        // Input is held back for one second after the scene starts, so a press carried over from
        // the previous screen does not pick an option. OnEnable, which runs first, made it ready.
        isReady = false;
        StartCoroutine(ReadyOperation());

        // The handlers are attached once here, and OnDestroy removes them, so re-enabling the
        // panel never adds duplicate handlers.
        playerInputActions.EntryScreenOptions.Interact.performed += Interact_performed;
        playerInputActions.EntryScreenOptions.Close.performed += Close_performed;

    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        // Close and interact both wait for the same move cooldown as stick navigation, so one
        // press does not both move and act.
        if (isReady && CurrentTimeDelay <= 0)
        {
            HandleBackOnConfirmationScreen();
        }
    }

    private void Interact_performed(InputAction.CallbackContext obj)
    {
        if (isReady && CurrentTimeDelay <= 0)
        {
            HandleTextClick(SelectedOption);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isReady)
            return;

        if (CurrentTimeDelay <= 0)
        {
            if (!isOnNewScreen)
            {
                float yAxis = playerInputActions.EntryScreenOptions.Select.ReadValue<Vector2>().y;
                // Only a stick pushed past 0.9 counts as a move, so small drift does nothing.
                if (yAxis < -0.9 || yAxis > 0.9)
                {
                    if (yAxis < -0.9)
                    {
                        OldSelected = SelectedOption;
                        SelectedOption++;
                        CurrentTimeDelay = TimeDelay;
                    }
                    else if (yAxis > 0.9)
                    {
                        OldSelected = SelectedOption;
                        SelectedOption--;
                        CurrentTimeDelay = TimeDelay;
                    }

                    // Highest selectable index. On Xbox the last entry (quit) is left out. For
                    // example, with 5 options the range ends at 3 on Xbox and at 4 elsewhere.
                    int countOptions = isForXBox ? optionsGameObject.Count - 2 : optionsGameObject.Count - 1;
                    if (isDemo)
                    {
                        SelectedOption = Mathf.Clamp(SelectedOption, 1, countOptions);
                    }
                    else
                    {
                        SelectedOption = Mathf.Clamp(SelectedOption, 0, countOptions);
                    }

                    // Pushing past either end clamps back to the same index, and then no sound
                    // plays and the highlight does not change.
                    if (OldSelected != SelectedOption)
                    {
                        if (OldSelected != -1)
                            optionsGameObject[OldSelected].GetComponent<EntryScreenMenuSelected>().DeSelectItem();
                        optionsGameObject[SelectedOption].GetComponent<EntryScreenMenuSelected>().SelectItem();
                        audioSource.Play();
                    }
                }
            }
        }
        else
            CurrentTimeDelay -= Time.deltaTime;
    }

    /**********************************************
	Method Name : HandleBackOnConfirmationScreen
	Description : Close the new game confirmation panel.
	Assumptions : None
	Parameters : None
 	Returns : Nothing
	***********************************************/
    public void HandleBackOnConfirmationScreen()
    {
        // Back only does something while the new game confirmation is open, and that only happens
        // with option 1 selected.
        if (SelectedOption == 1 && isOnNewScreen)
        {
            isOnNewScreen = false;
            NewGameConfirmPanel.SetActive(false);
        }
    }

    /**********************************************
	Method Name : Handle10MinAchievement
	Description : After ten minutes, hand out the achievement.
	Assumptions : None
	Parameters : None
 	Returns : Nothing
	***********************************************/
    IEnumerator Handle10MinAchievement()
    {
        // The wait lasts 600 seconds. OnDisable stops this coroutine, so the timer starts over
        // each time the menu is re-enabled.
        yield return new WaitForSeconds(600);
        FindObjectOfType<AchievementTracker>().Handle10MinAchievement();
    }

    /**********************************************
	Method Name : HandleTextClick
	Description : On click on the Text, call methods to handle the rest.
	Assumptions : None
	Parameters : None
 	Returns : Nothing
	***********************************************/
    public void HandleTextClick(int optionIndex)
    {
        // This is also called by UI click events with the clicked index, so the selection is set
        // here before any branch runs.
        SelectedOption = optionIndex;
        if (SelectedOption == 0)
        {
            // Scene index 2 is the normal continue target. The demo goes to scene 5 instead.
            int SceneToLoad = 2;
            if (isDemo)
            {
                Debug.Log("Demo Operation Sets Flags");
                SystemPlayerDataForPrefs.current.LoadFromSave = 2;
                FindObjectOfType<PlayerPrefStorageManager>().SavePrefs();
                SceneToLoad = 5;
            }
            else
            {
                string name = "";
                // The save file name is keyed by the Steam ID, so each Steam account looks for its
                // own save.
                name = SteamUser.GetSteamID().ToString() ?? "";

                // LoadFromSave is 0 when a save exists and 1 when starting fresh. The demo always
                // uses 2.
                if (SerializationManager.HasSave(Application.persistentDataPath + "/saves/" + name + "-Save.save"))
                {
                    Debug.Log("Settign SystemPlayerDataForPrefs.current.LoadFromSave = 0");
                    SystemPlayerDataForPrefs.current.LoadFromSave = 0;
                    FindObjectOfType<PlayerPrefStorageManager>().SavePrefs();
                }
                else
                {
                    Debug.Log("Settign SystemPlayerDataForPrefs.current.LoadFromSave = 1");
                    SystemPlayerDataForPrefs.current.LoadFromSave = 1;
                    FindObjectOfType<PlayerPrefStorageManager>().SavePrefs();
                }
            }

            HandleAnalytics("EntryScreenTimeSpent", "TimeSpent", Time.time.ToString() ?? "");

            // Input is turned off before the scene load so a repeated press during loading cannot
            // start a second load.
            isReady = false;
            playerInputActions.EntryScreenOptions.Disable();
            SceneManager.LoadScene(SceneToLoad);

        }

        // This check must come before the one below that opens the confirmation. Otherwise the
        // first press that opens it would fall through and start a new game straight away.
        if (SelectedOption == 1 && isOnNewScreen)
        {
            HandleAnalytics("EntryScreenTimeSpent", "TimeSpent", Time.time.ToString() ?? "");
            isReady = false;
            playerInputActions.EntryScreenOptions.Disable();

            if (isDemo == true)
            {
                Debug.Log("Demo Operation Sets Flags");
                SystemPlayerDataForPrefs.current.LoadFromSave = 2;
                FindObjectOfType<PlayerPrefStorageManager>().SavePrefs();
            }
            else
            {
                SystemPlayerDataForPrefs.current.LoadFromSave = 1;
                FindObjectOfType<PlayerPrefStorageManager>().SavePrefs();
            }

            SceneManager.LoadScene(5);
        }

        // The first press on option 1 only opens the confirmation. A second press while it is open
        // starts a new game.
        if (SelectedOption == 1 && !isOnNewScreen)
        {
            isOnNewScreen = true;
            NewGameConfirmPanel.SetActive(true);
        }

        if (SelectedOption == 3)
        {
            CreditsScreen.SetActive(true);
            CreditsScreen.GetComponent<EntryScreenCreditsMenu>().isOpen = true;
            // Disabling this object runs OnDisable, which stops the 10-minute coroutine. The
            // sub-menu sets isReady back when it returns.
            gameObject.SetActive(false);
            isReady = false;
        }

        if (SelectedOption == 2)
        {
            SettingsScreen.SetActive(true);
            SettingsScreen.GetComponent<EntryScreenSettingsMenu>().isOpen = true;
            gameObject.SetActive(false);
            isReady = false;
        }

        if (SelectedOption == 4)
        {
            Application.Quit();
        }
    }

    /**********************************************
	Method Name : ReadyOperation
	Description : If the scene is 1 second old, it is ready.
	Assumptions : None
	Parameters : None
 	Returns : Nothing
	***********************************************/
    private IEnumerator ReadyOperation()
    {
        yield return new WaitForSeconds(1f);
        isReady = true;
        playerInputActions.EntryScreenOptions.Enable();
    }

    /**********************************************
	Method Name : OnEnable
	Description : Resets the flag when reloaded.
	Assumptions : None
	Parameters : None
 	Returns : Nothing
	***********************************************/
    private void OnEnable()
    {
        StartCoroutine(Handle10MinAchievement());
        // Re-enabling, for example on return from a sub-menu, makes the menu ready at once,
        // without the one-second delay used at start.
        isReady = true;
        playerInputActions.EntryScreenOptions.Enable();
        CurrentTimeDelay = 0;
        isOnNewScreen = false;

        // The time scale is reset here, since a paused game could have left it at 0, and the move
        // cooldown counts down with Time.deltaTime.
        Time.timeScale = 1;
   }

    /**********************************************
	Method Name : OnDisable
	Description : Stop coroutines.
	Assumptions : None
	Parameters : None
 	Returns : Nothing
	***********************************************/
    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void OnDestroy()
    {
        playerInputActions.EntryScreenOptions.Interact.performed -= Interact_performed;
        playerInputActions.EntryScreenOptions.Close.performed -= Close_performed;
    }

    /**********************************************
	Method Name : HandleAnalytics
	Description : Handle Analytics.
	Assumptions : None
	Parameters : None
 	Returns : Nothing
	***********************************************/
    void HandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue)
    {
        FindObjectOfType<UnityAnalyticsManager>().TriggerAnalytics(CustomEventName, CustomEventKey, CustomEventValue);
    }
}
