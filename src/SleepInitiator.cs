/*
 * Drives the bed. On start or re-enable it either begins sleep, hiding the player and showing a
 * sleeping sprite, or plays the game ending with an NPC and a delayed mayor dialog. While asleep,
 * Update calls the player's sleep step once per SleepTimeout until the player needs no more sleep,
 * the wake-up input fires, or a forced kickout runs out. Waking raises the stop event and wakes
 * the day cycle. Then it either restores everything at once or asks a SaveHandler to save;
 * HandleSaveComplete shows the player, restores the sprite and deactivates this object.
 */
using System.Collections;
using System.Collections.Generic;
using StarterAssets;
using UnityEngine;
using UnityEngine.InputSystem;

public class SleepInitiator : MonoBehaviour
{
    public bool isGameEnding;
    public Sprite SleepingSprite;
    public SpriteRenderer ParentSpriteRenderer;
    public GameObject WakeUpButton;
    public delegate void OnSleepStart();
    /// <summary>
    /// Static, so subscribers hear the sleep start of every bed; it is raised only when someone is
    /// listening.
    /// </summary>
    public static event OnSleepStart onSleepStart;

    public delegate void OnSleepStop();
    public static event OnSleepStop onSleepStop;
    public GameObject EndingNPCGameObject;

    public GameObject MayorDialog;
    private float SleepTimeout = 1f;
    private DayAndNightCycle dayAndNightCycle;
    private PlayerController Player;
    private Sprite OldSprite;
    private bool isRunningSecondTime;
    private float CurrentSleepTimer;
    private bool isSleeping;
    private PlayerInputActions playerInputActions;
    private float CurrentSleepTimeOut;
    /// <summary>
    /// HandleSleep resets this to 5 seconds on each sleep.
    /// </summary>
    public float ForcedKickoutTime;


    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }
    // Start is called before the first frame update
    void Start()
    {
        OldSprite = ParentSpriteRenderer.sprite;
        dayAndNightCycle = FindObjectOfType<DayAndNightCycle>();
        if (isGameEnding)
        {
            HandleEnding();

        }
        else 
        {
            HandleSleep();
        }

        playerInputActions.WakeUp.Cancel.performed += Cancel_performed;
        
    }

    private void Cancel_performed(InputAction.CallbackContext obj)
    {
        if (isSleeping)
        {
            HandleWakeUp();
        }
    }

    private void OnEnable()
    {
        // OnEnable runs before Start, so on the first enable this flag is still false and Start
        // does the work. ShowPlayer sets the flag, which lets later re-enables restart sleep or
        // the ending.
        if (isRunningSecondTime)
        {
            if (isGameEnding)
            {
                HandleEnding();

            }
            else
            {
                HandleSleep();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrentSleepTimeOut > 0 )
        {
            CurrentSleepTimeOut-= Time.deltaTime;
        }

        if (isSleeping)
        {
            // Only frames where a step is due reach this point, so the kickout loses just one
            // frame's time per step. At 60 fps that is about 0.017 of its 5 seconds per one-second
            // step, unless the player stops needing sleep first.
            if(CurrentSleepTimeOut <= 0)
            {
                if(ForcedKickoutTime >= 0)
                {
                    ForcedKickoutTime -= Time.deltaTime;
                }

                if (ForcedKickoutTime < 0)
                {
                    HandleWakeUp();
                    
                }
                else if (Player.NeedsMoreSleep())
                {

                    CurrentSleepTimeOut = SleepTimeout;
                    Player.HandleSleep();
                }
                else
                {
                    HandleWakeUp();
                }

            }
        
        }
 
    }

    private void HandleEnding()
    {
        Player = FindObjectOfType<PlayerController>();
        Player.HandleDialogShowing();
        EndingNPCGameObject.SetActive(true);
        StartCoroutine(StartEndDialogues());
    }

    IEnumerator StartEndDialogues()
    {
        yield return new WaitForSeconds(10f);

        MayorDialog.SetActive(true);
    }

    public void SetPlayer(PlayerController player)
    {
        Player = player;
    }

    private void HandleSleep()
    {
        playerInputActions.WakeUp.Enable();
        CurrentSleepTimer = 0f;
        if (onSleepStart != null)
        {
            onSleepStart();
        }
        ParentSpriteRenderer.sprite = SleepingSprite;
        // Prefers the currently active player over one stored earlier by SetPlayer or a previous
        // sleep. When none is active, the stored Player is hidden instead.
        PlayerController activePlayer = FindObjectOfType<PlayerController>();
        if (activePlayer == null)
        {
            Debug.Log("Player is not Enabled");
        }
        else
        {
            Player = activePlayer;
        }


        Player.gameObject.SetActive(false);
        dayAndNightCycle.HandleSleep();
        isSleeping = true;
        ForcedKickoutTime = 5f;


        if (WakeUpButton != null)
        {
            WakeUpButton.SetActive(true);
        }


    }

    private void HandleWakeUp()
    {
        if (onSleepStop != null)
        {
            onSleepStop();
        }
        dayAndNightCycle.HandleWakeup();
        if (WakeUpButton != null)
        {
            WakeUpButton.SetActive(false);
        }
        playerInputActions.WakeUp.Disable();
        // A LoadFromSave value of 2 restores everything at once. Otherwise, a SaveHandler on this
        // object, when present, is given the player to save.
        if (SystemPlayerDataForPrefs.current.LoadFromSave == 2)
        {
            isSleeping = false;
            HandleSaveComplete();
        }
        else
        {


            if (GetComponent<SaveHandler>() != null)
            {

                isSleeping = false;
                GetComponent<SaveHandler>().SaveEverything(Player);
            }

            isSleeping = false;

        }
    }

    /// <summary>
    /// Returns early when there is no player. Setting isRunningSecondTime here means the next
    /// enable of this object starts sleep or the ending again.
    /// </summary>
    public void ShowPlayer()
    {
        if (!Player)
        {
            return;
        }
        Player.gameObject.SetActive(true);
        Player.GetComponent<Animator>().SetBool("Die", false);
        Player.HandleDialogHiding();
        isRunningSecondTime = true;
    }

    private void OnDestroy()
    {
        playerInputActions.WakeUp.Cancel.performed -= Cancel_performed;
    }

    public void HandleSaveComplete()
    {
        ShowPlayer();
        ParentSpriteRenderer.sprite = OldSprite;
        this.gameObject.SetActive(false);
    }


    /// <summary>
    /// Clears isGameEnding so that later enables start ordinary sleep instead of the ending.
    /// </summary>
    public void HandleSleepAfterGameEnd()
    {
        ParentSpriteRenderer.sprite = SleepingSprite;
        isGameEnding = false;
        HandleSleep();
    }
}
