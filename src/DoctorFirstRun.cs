/*
 * Stages the game's opening scene, but only when SystemPlayerDataForPrefs.current.LoadFromSave is
 * 1. In that case the doctor and player are moved and hidden, the bed shows the sleeping sprite,
 * the door is blocked, the mayor is placed and the bats appear. ResetDoctorDripAnimation is called
 * from outside; it reveals the doctor and, three seconds later, opens a hold-to-wake prompt. While
 * that prompt is open, holding Interact fills Fire1Button over holdTimeout seconds, and a full bar
 * calls WakeUpBrocula. The input callbacks are subscribed only in the LoadFromSave branch, so with
 * any other value the prompt never reacts to input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class DoctorFirstRun : MonoBehaviour
{
    public float holdTimeout = 2.0f;

    /// <summary>
    /// Seconds the Interact button has been held in the current press; it goes back to 0 on
    /// release.
    /// </summary>
    float holdTimeoutTime = 0;

    public Transform NewPlayerLocation;
    public Transform NewDoctorLocation;
    public SpriteRenderer BedSpriteRenderer;
    public Sprite BroculaSleepingSprite;

    public GameObject Player;
    public GameObject Doctor;
    public GameObject DoctorTutorialIndicator;

    public GameObject FirstRunCanvas;
    public Image Fire1Button;
    /// <summary>
    /// The bed's original sprite, saved in Start so WakeUpBrocula can put it back.
    /// </summary>
    Sprite BedSprite;
    /// <summary>
    /// Gates both the input callbacks and Update; it is true from EnablePlayerAction until
    /// WakeUpBrocula.
    /// </summary>
    bool isOpen = false;

    public GameObject DoorBlocker;
    public GameObject ClockStopper;

    public List<GameObject> BatGameObjects;
    public List<GameObject> BatGoAwayObjects;
    public List<Animator> BatAnimators;

    [Header("Mayor")]
    public GameObject MayorObj;
    public Transform MayorStartLocation;


    PlayerInputActions playerInputActions;

    private void Awake()
    {
        // Created in Awake because OnEnable runs before Start and enables the StoryRun map at
        // once.
        playerInputActions = new PlayerInputActions();
    }

    private void OnEnable()
    {
        playerInputActions.StoryRun.Enable();
    }

    private void OnDisable()
    {
        playerInputActions.StoryRun.Disable();
    }

    void Start()
    {
        Debug.Log("[DOCTORFIRST RUN]: SystemPlayerDataForPrefs.current.LoadFromSave: " + SystemPlayerDataForPrefs.current.LoadFromSave);
        if (SystemPlayerDataForPrefs.current.LoadFromSave == 1)
        {

            AdjustDoctorLocation();

            GetComponent<Animator>().SetTrigger("ShowDoctor");
            Player.transform.position = NewPlayerLocation.position;
            Player.SetActive(false);

            // The original sprite must be saved before it is replaced, or WakeUpBrocula would
            // restore the sleeping sprite.
            BedSprite = BedSpriteRenderer.sprite;
            BedSpriteRenderer.sprite = BroculaSleepingSprite;


            DoorBlocker.SetActive(true);

            //MayorStuff
            MayorObj.transform.position = MayorStartLocation.position;
            // Element 1 becomes the mayor's pathfinding target, so multipleDayDestinations needs
            // at least two entries.
            MayorObj.GetComponent<Pathfinding.AIDestinationSetter>().target = MayorObj.GetComponent<CharacterController>().multipleDayDestinations[1];
            ShowBats();

            PlatformManager.CanMakeSounds = true;

            playerInputActions.StoryRun.Interact.started += Interact_started;
            playerInputActions.StoryRun.Interact.canceled += Interact_canceled;
        }
    }

    void ShowBats()
    {
        foreach (GameObject batGO in BatGameObjects)
        {
            batGO.SetActive(true);
        }
        foreach (Animator batAni in BatAnimators)
        {
            // A random normalized start time on the default layer keeps the bats from flapping in
            // step.
            batAni.Play(0, -1, Random.value);
        }
    }

    /// <summary>
    /// Releasing the button resets the fill and the timer, so a partial hold never carries over to
    /// the next press.
    /// </summary>
    private void Interact_canceled(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            hasInteractionStarted = false;
            Fire1Button.fillAmount = 0;
            holdTimeoutTime = 0;
        }
    }

    bool hasInteractionStarted = false;
    private void Interact_started(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            hasInteractionStarted = true;
        }
    }

    void Update()
    {

        if (isOpen && hasInteractionStarted)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                // On iPhone and Android the timer jumps straight to full, so the prompt completes
                // on the first frame (for example 2.0 + 0.016 gives a fill of 1.008).
                holdTimeoutTime = holdTimeout;
            }

            holdTimeoutTime += Time.deltaTime;
            // On desktop, with holdTimeout 2 and one second held, the fill is 0.5.
            Fire1Button.fillAmount = holdTimeoutTime / holdTimeout;
            if (Fire1Button.fillAmount >= 1)
            {
                // WakeUpBrocula clears isOpen, so this branch stops and the wake-up runs only
                // once.
                WakeUpBrocula();
            }
        }
    }


    void AdjustDoctorLocation()
    {
        Doctor.transform.position = NewDoctorLocation.position;


        CharacterController docCharacterController = Doctor.GetComponent<CharacterController>();
        // Destination index 2 is used, so the doctor's multipleDayDestinations needs at least
        // three entries.
        docCharacterController.selected = 2;
        Doctor.GetComponent<Pathfinding.AIDestinationSetter>().target = docCharacterController.multipleDayDestinations[docCharacterController.selected];

        // The doctor stays hidden until ResetDoctorDripAnimation turns it back on.
        Doctor.SetActive(false);
    }

    public void ResetDoctorDripAnimation()
    {
        GetComponent<Animator>().SetTrigger("HideDoctor");
        Doctor.SetActive(true);
        StartCoroutine(EnablePlayerAction());
    }


    IEnumerator EnablePlayerAction()
    {
        // Three seconds pass after the doctor reappears before the prompt opens and task "001" is
        // shown.
        yield return new WaitForSeconds(3);
        FirstRunCanvas.SetActive(true);
        isOpen = true;
        FindObjectOfType<TaskManager>().ShowTask("001");


        LetBatsGo();
    }


    void LetBatsGo()
    {
        foreach (GameObject batGO in BatGoAwayObjects)
        {
            batGO.SetActive(true);
        }
    }

    public void WakeUpBrocula()
    {
        Player.SetActive(true);

        BedSpriteRenderer.sprite = BedSprite;
        FirstRunCanvas.SetActive(false);
        isOpen = false;
        DoctorTutorialIndicator.SetActive(true);
        ClockStopper.SetActive(true);


        StartCoroutine(HandleWakeUpAchievement());
        StartCoroutine(CompleteClinicTask());
    }


    
    IEnumerator HandleWakeUpAchievement()
    {
        // Waits one frame before looking up AchievementTracker.
        yield return null;
        FindObjectOfType<AchievementTracker>().HandleFirstTimeWakeUp();
    }

    IEnumerator CompleteClinicTask()
    {
        yield return null;
        FindObjectOfType<TaskManager>().CompleteTask("001");
    }
}
