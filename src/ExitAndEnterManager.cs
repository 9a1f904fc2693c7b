/*
 * Turns a trigger area into a door. When the player walks in, the Exit action map is enabled and a
 * localized enter or exit prompt is shown through the screen transition effect. Pressing Interact
 * starts the transition and hands the exit point's onReachingDestination event to the effect. A
 * second later, quest arrow indicators are hidden or restored depending on isInside and
 * isDoubleInside. Leaving the trigger clears the prompt and disables the map, and hasEntered gates
 * both input handlers so presses outside the area do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Settings;

public class ExitAndEnterManager : MonoBehaviour
{
    public EnterOrExit enterOrExit;
    public string PlaceName;
    public ScreenTransitionEffect screenTransitionEffect;
    public Transform ExitPoint;
    public bool HasExitPoint;
    public bool isWorkingAtThisLocation;
    public AudioClip audioClip;
    public UnityEvent onReachingDestination;
    public bool isInside;
    public bool isDoubleInside;
    public bool shouldShowPlayerLight;

    /// <summary>
    /// True only while the player is in the trigger and this is not a location being worked at;
    /// both Interact handlers ignore input while it is false.
    /// </summary>
    bool hasEntered=false;
    public float MaxWaitTime= 1f;
    float timeInTheBox=0f;
    private bool hasEventInitialized;
    bool ShouldEnableTarget = false;
    GameObject Target;


    bool hasStarted=false;

    PlayerInputActions playerInputActions;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }
    void Start()
    {
        TextToShow = GetTextToShow();

        // ExitPoint has to be assigned before Start runs; the component may be absent, and it is
        // fetched again on each press.
        exitPointExitAndEnterManager = ExitPoint.GetComponent<ExitAndEnterManager>();


            questTracker = FindObjectOfType<QuestTracker>();
        // Handlers are attached once here and removed in OnDestroy; they only fire while
        // OnTriggerEnter2D has the Exit map enabled.
        playerInputActions.Exit.Interact.started += Interact_started;
        playerInputActions.Exit.Interact.canceled += Interact_canceled;
    }
    string TextToShow;
    ExitAndEnterManager exitPointExitAndEnterManager;
    QuestTracker questTracker;


    /// <summary>
    /// Releasing the button while in the area resets the progress bar to zero and clears the press
    /// state.
    /// </summary>
    void Interact_canceled(InputAction.CallbackContext obj)
    {

        if (hasEntered)
        {
            screenTransitionEffect.ButtonProgess(0f);
            timeInTheBox = 0f;
            hasStarted = false;
        }
    }

  void HandlePlayerLight()
    {
        
    }

    void Interact_started(InputAction.CallbackContext obj)
    {
        if (hasEntered)
        {
            hasStarted = true;
            screenTransitionEffect.ButtonProgess(1f);
            screenTransitionEffect.StartEffect();
            exitPointExitAndEnterManager = ExitPoint.GetComponent<ExitAndEnterManager>();
            if (exitPointExitAndEnterManager != null) {
                Debug.Log("SetOnReachingDestination called from " + PlaceName);
               // The event comes from the exit point's manager, not this one, so the handlers
               // registered at the destination are the ones given to the effect.
               screenTransitionEffect.SetOnReachingDestination(exitPointExitAndEnterManager.onReachingDestination);

            }

            StartCoroutine(HandleStuffOnStartEffect());
            screenTransitionEffect.HideMessage();


            // Clearing hasEntered right after the press means further presses do nothing until the
            // player triggers OnTriggerEnter2D again.
            hasEntered = false;
            hasStarted = false;

            screenTransitionEffect.ButtonProgess(0f);



            // Only set by HandleTargetEnable; the target is activated three seconds later and the
            // flag is then cleared.
            if (ShouldEnableTarget)
            {

            StartCoroutine(EnableTarget());
            }


        }
 
    }

    private IEnumerator HandleStuffOnStartEffect()
    {
        yield return new WaitForSeconds(1f);

        HandlePlayerLight();

        // After one second, an inside location that is not double inside hides the arrows, an
        // outside one restores them, and a double inside one leaves them unchanged.
        if (isInside)
        {
            if (!isDoubleInside)
            {
            StartCoroutine(HideArrowTargetIndicators());
                
            }

        }
        else
        {
            StartCoroutine(ShowArrowTargetIndicators());

        }
        
    }

    /// <summary>
    /// Each target's current enabled state is saved in isEnabled before it is switched off, so
    /// ShowArrowTargetIndicators can put back exactly what was visible.
    /// </summary>
    IEnumerator HideArrowTargetIndicators() {
        yield return null;
        if (questTracker == null)
        {
            questTracker = FindObjectOfType<QuestTracker>();
        }
        foreach (TargetObjects arrowTarget in questTracker.arrowTargets)
        {
            if (arrowTarget.target != null)
            {
                arrowTarget.isEnabled = arrowTarget.target.enabled;
                arrowTarget.target.enabled = false;
            }
        }
    }
    IEnumerator ShowArrowTargetIndicators() {
        yield return null;
        // Restores the states saved by HideArrowTargetIndicators; a target that was never hidden
        // gets whatever isEnabled value it already held.
        foreach (TargetObjects arrowTarget in questTracker.arrowTargets)
        {
            if (arrowTarget.target != null)
            {
                arrowTarget.target.enabled = arrowTarget.isEnabled;
            }
        } 
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // When isWorkingAtThisLocation is set, entering shows no prompt and the door cannot be
            // used.
            if (!isWorkingAtThisLocation) { 
            hasEntered = true;
            playerInputActions.Exit.Enable();
            screenTransitionEffect.ShowMessage(TextToShow, ExitPoint, audioClip);
            timeInTheBox = 0f;
            }

        }
    }

    private void OnDestroy()
    {
        playerInputActions.Exit.Interact.started -= Interact_started;
        playerInputActions.Exit.Interact.canceled -= Interact_canceled;

    }

    private string GetTextToShow()
    {
        // The place name is looked up in the PlaceNames table and passed as the PlaceName argument
        // of the enter_text or exit_text entry; a null result becomes an empty string.
        var PlaceNameLocalized = new UnityEngine.Localization.LocalizedString { TableReference = "PlaceNames", TableEntryReference = PlaceName }; 
        var textToShowReference= new UnityEngine.Localization.LocalizedString { TableReference = "MainCityUI", TableEntryReference = enterOrExit== EnterOrExit.Enter ? "enter_text":"exit_text" };
        textToShowReference.Arguments = new System.Collections.Generic.List<object>{
        new Dictionary<string, string>() {
        { "PlaceName",  PlaceNameLocalized.GetLocalizedString() ?? "" }
        }
        };
        return textToShowReference.GetLocalizedString();
    }



    /// <summary>
    /// Leaving undoes everything OnTriggerEnter2D set up, including any progress shown on the
    /// button.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            hasEntered = false;
            timeInTheBox = 0f;
            screenTransitionEffect.ButtonProgess(0f);
            playerInputActions.Exit.Disable();
            screenTransitionEffect.HideMessage();
        }
    }
    IEnumerator EnableTarget()
    {
        yield return new WaitForSeconds(3f);
        Target.SetActive(true);

        ShouldEnableTarget = false;
    }

    /// <summary>
    /// Stores the object to activate after the next interaction; a later call before that replaces
    /// it.
    /// </summary>
    public void HandleTargetEnable(GameObject farmer)
    {
        ShouldEnableTarget = true;
        Target = farmer;

    }
}
