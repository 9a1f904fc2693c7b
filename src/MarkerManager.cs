/*
 * Shows a button prompt that follows a world object on screen, picking a canvas, button images and
 * fill images for the current platform and dimming every button except the selected one. Only an
 * instance with isDefault set subscribes to show, hide, reset and key-change events from other
 * classes, to platform changes and to the input callbacks. A show event stores the anchor
 * transform and hold mode, enables the input map and activates the panel. Update then keeps the
 * panel on the anchor's screen point and grows the selected button's fill while its action is
 * held. A hide event disables input, empties the Fire1 to Fire3 fills and hides the panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class MarkerManager : MonoBehaviour
{
    [Space(20)]
    [Header("PC and Mac Configurations")]
    public GameObject PCSwitchCanvas;
    /// <summary>
    /// Becomes HoldPanel when the PC canvas is selected; UpdateButtonOpacity shows it only when
    /// isHold is true.
    /// </summary>
    public GameObject HoldPanelPC;
    public GameObject PCPanel;
    public Slider ButtonAPC;
    public Slider ButtonBPC;
    public Slider ButtonXPC;
    public Slider ButtonYPC;
    /// <summary>
    /// Indexed A=0, B=1, X=2, Y=3 by every opacity switch. PCFillImages follows the same order, so
    /// slot 2 becomes Fire4 and slot 3 becomes Fire3, and the other platforms' arrays must match
    /// it.
    /// </summary>
    public Image[] buttonImagesPC;
    public Image[] PCFillImages;

    [Space(20)]
    [Header("XBOX Configurations")]
    public GameObject XBoxSwitchCanvas;
    public GameObject HoldPanelXBox;
    public GameObject XBoxPanel;
    public Slider ButtonAXBox;
    public Slider ButtonBXBox;
    public Slider ButtonXXBox;
    public Slider ButtonYXBox;
    /// <summary>
    /// Same A, B, X, Y index order as the PC arrays.
    /// </summary>
    public Image[] buttonImagesXBox;
    public Image[] XBoxFillImages;

    [Space(20)]
    [Header("PS Configurations")]
    public GameObject PSSwitchCanvas;
    public GameObject HoldPanelPS;
    public GameObject PSPanel;
    public Slider ButtonAPS;
    public Slider ButtonBPS;
    public Slider ButtonXPS;
    public Slider ButtonYPS;
    public Image[] buttonImagesPS;
    public Image[] PSFillImages;

    [Space(20)]
    [Header("Touch Configurations")]
    public GameObject TouchCanvas;
    public GameObject HoldPanelTouch;
    public GameObject TouchPanel;
    /// <summary>
    /// HandleTouchDisplay hides all four buttons and reactivates only the selected key's, so after
    /// each redraw only that button is active.
    /// </summary>
    public Button ButtonATouch;
    public Button ButtonBTouch;
    public Button ButtonXTouch;
    public Button ButtonYTouch;
    /// <summary>
    /// Same A, B, X, Y index order as the other platforms; TouchFillImages follows it too.
    /// </summary>
    public Image[] buttonImagesTouch;
    public Image[] TouchFillImages;

    /// <summary>
    /// Only the PC and Xbox branches of UpdateSelectedPanel log when this is set.
    /// </summary>
    public bool IsDebug;
    /// <summary>
    /// Only element 2 is read or written, so the array needs at least three entries. That element
    /// holds the selected letter "A", "B", "X" or "Y"; any other value leaves every button dimmed
    /// and SelectedFireButton as it was.
    /// </summary>
    public string[] SelectedKey;

    /// <summary>
    /// Overwritten by every show event and every hold-aware key event. True makes the selected fill
    /// grow while the button is held; false treats a press as a tap, with the fill shown on
    /// release.
    /// </summary>
    public bool isHold;
    /// <summary>
    /// Seconds of holding for a full fill: with 2, one second held gives a fill of 0.5.
    /// </summary>
    public float holdTimeout;

    /// <summary>
    /// Alpha given to every button image except the selected one, which gets alpha 1.
    /// </summary>
    [Range(0.01f, 1)]public float UnselectedItemsOpacity;
    [Range(0.01f, 1)] public float UnselectedItemsOpacityTouch;
    /// <summary>
    /// Added in screen space after WorldToScreenPoint, so x and y are pixels from the anchor's
    /// projected point.
    /// </summary>
    public Vector3 offset;
    /// <summary>
    /// Only the instance with this set subscribes to events in Start and does work in Update,
    /// Initialize, GetDefaultMarker and HandleDisable.
    /// </summary>
    public bool isDefault;
    /// <summary>
    /// When set, a held fill that reaches 1 drops to 0 along with the timer, so the meter loops
    /// while held; otherwise the ratio keeps growing past 1.
    /// </summary>
    public bool shouldResetIfFull;
    /// <summary>
    /// Seconds the selected action has been held, shared by all three hold meters. It is zeroed on
    /// release of the selected action, on a loop back to empty, and in Initialize.
    /// </summary>
    float holdTimeoutTime;
    bool holdSelected;
    GameObject selectedPanel;
    Image Fire1Button;
    Image Fire2Button;
    Image Fire3Button;
    Image Fire4Button;
    Image[] selectedButtonImages;
    /// <summary>
    /// Holds 1 to 4 for A, B, Y, X in that order, so Y is 3 and X is 4. Each input handler acts
    /// only when its own number is selected.
    /// </summary>
    int SelectedFireButton;
    /// <summary>
    /// Hold panel of the current platform, set by the Handle*Display methods; null until
    /// UpdateSelectedPanel has run for a listed platform.
    /// </summary>
    GameObject HoldPanel;
    /// <summary>
    /// True between InitializeStuff and HandleDisable; ResetFillValue does nothing while it is
    /// false.
    /// </summary>
    bool isEnabledForUse;
    PlayerInputActions playerInputActions;
    /// <summary>
    /// Set by each action's started callback and cleared by its canceled callback; Update polls
    /// these flags to grow the fill.
    /// </summary>
    bool hasInteractionStarted;
    bool hasDropStarted;
    bool hasSendToPocketStarted;
    MarkerManager markerManagerDefault;
    /// <summary>
    /// True from a show event until a hide event; gates Update and the platform-change redraw.
    /// </summary>
    bool canRunUpdate;
    Camera MainCamera;
    /// <summary>
    /// World anchor from the last show event. PostDefault and Update project it each time, so it
    /// must still exist while canRunUpdate is true.
    /// </summary>
    Transform transformToShowThisOn;
    /// <summary>
    /// SelectedFireButton as it was before UpdateSelectedKeyTo's switch, compared afterward to skip
    /// redraws when nothing changed.
    /// </summary>
    int OldSelectedFireButton;

    [Space(20)]
    [Header("Nintendo Switch Configurations")]
    public GameObject NintendoSwitchCanvas;
    public GameObject HoldPanelSwitch;
    public GameObject SwitchPanel;
    public Slider ButtonA;
    public Slider ButtonB;
    public Slider ButtonX;
    public Slider ButtonY;
    /// <summary>
    /// Nintendo Switch button images, in the same A, B, X, Y index order as the other platforms.
    /// </summary>
    public Image[] buttonImages;
    public Image[] switchFillImages;

    /// <summary>
    /// Created on every instance so OnDestroy can always unsubscribe; the action map stays disabled
    /// until a show event calls InitializeStuff.
    /// </summary>
    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    /// <summary>
    /// Non-default instances return without subscribing. Camera.main is cached once here and reused
    /// for every projection.
    /// </summary>
    void Start()
    {
        if(isDefault)
        {
            MainCamera = Camera.main;

            CraftingItem.onMarkerShowNotify += onMarkerShowNotify;
            CraftingItem.onMarkerHideNotify += onMarkerHideNotify;
            CraftingItem.onMarkerUpdateKey += onMarkerUpdateKey;

            DoctorFirstRunEnd.onMarkerHideNotify += onMarkerHideNotify;

            MarkerHandler.onMarkerShowNotify += onMarkerShowNotify;
            MarkerHandler.onMarkerHideNotify += onMarkerHideNotify;
            MarkerHandler.onMarkerReset += onMarkerReset;
            MarkerHandler.onMarkerUpdateKeyWithHold += onMarkerUpdateKeyWithHold;

            BuySellTalkManager.onMarkerShowNotify += onMarkerShowNotify;
            BuySellTalkManager.onMarkerHideNotify += onMarkerHideNotify;

            CarryableItem.onMarkerShowNotify += onMarkerShowNotify;
            CarryableItem.onMarkerHideNotify += onMarkerHideNotify;

            DialogManager.onMarkerShowNotify += onMarkerShowNotify;
            DialogManager.onMarkerHideNotify += onMarkerHideNotify;

            CraftingInitiator.onMarkerUpdateKeyWithHold += onMarkerUpdateKeyWithHold;

            StudyTableHandler.onMarkerUpdateKeyWithHold += onMarkerUpdateKeyWithHold;

            BooksDepositHandler.onMarkerShowNotify += onMarkerShowNotify;
            BooksDepositHandler.onMarkerHideNotify += onMarkerHideNotify;

            ItemExtractor.onMarkerShowNotify += onMarkerShowNotify;
            ItemExtractor.onMarkerHideNotify += onMarkerHideNotify;

            PlowedLandManager.onMarkerShowNotify += onMarkerShowNotify;
            PlowedLandManager.onMarkerHideNotify += onMarkerHideNotify;

            SermonBeliever.onMarkerShowNotify += onMarkerShowNotify;
            SermonBeliever.onMarkerHideNotify += onMarkerHideNotify;

            PlatformDetector.onPlatformChanged += PlatformDetector_onPlatformChanged;
            // Binds the fill images, hold panel and canvas so the fields that show and key events
            // read are set.
            UpdateSelectedPanel();

            // Started and canceled bracket a press, and the flags they set are what Update polls.
            playerInputActions.MarkerManager.Interact.canceled += Interact_canceled;
            playerInputActions.MarkerManager.Interact.started += Interact_started;
            playerInputActions.MarkerManager.SendToPocket.canceled += SendToPocket_canceled;
            playerInputActions.MarkerManager.SendToPocket.started += SendToPocket_started;
            playerInputActions.MarkerManager.Drop.canceled += Drop_canceled;
            playerInputActions.MarkerManager.Drop.started += Drop_started;
            playerInputActions.MarkerManager.Close.performed += Close_performed;
        }

    }

    /// <summary>
    /// Stores the hold mode before the key change so any redraw shows the matching hold panel.
    /// </summary>
    private void onMarkerUpdateKeyWithHold(string keyName, bool shouldReset, bool _isHold)
    {
        isHold = _isHold;
        UpdateSelectedKeyTo(keyName, shouldReset);
    }

    /// <summary>
    /// Empties the fills without hiding the prompt or touching the hold time.
    /// </summary>
    private void onMarkerReset()
    {
        HandleReset();
    }

    private void onMarkerUpdateKey(string keyName, bool shouldReset)
    {
        UpdateSelectedKeyTo(keyName, shouldReset);
    }

    /// <summary>
    /// canRunUpdate is cleared first so Update stops moving the panel before it is hidden.
    /// </summary>
    private void onMarkerHideNotify()
    {
        canRunUpdate = false;
        HandleDisable();
    }

    /// <summary>
    /// The anchor and hold mode are stored before InitializeStuff because PostDefault projects the
    /// anchor and UpdateButtonOpacity reads isHold.
    /// </summary>
    private void onMarkerShowNotify(Transform transform, bool _isHold)
    {
        isHold = _isHold;
        transformToShowThisOn = transform;
        canRunUpdate = true;
        InitializeStuff();
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        if (!isDefault)
            return;
    }

    /// <summary>
    /// Maps the letter in SelectedKey[2] to SelectedFireButton with the table A=1, B=2, Y=3, X=4;
    /// an unknown letter leaves the number unchanged.
    /// </summary>
    public void GetDefaultMarker()
    {
        if (isDefault)
        {
            switch (SelectedKey[2])
            {
                case "A":
                    SelectedFireButton = 1;
                    break;
                case "B":
                    SelectedFireButton = 2;
                    break;
                case "Y":
                    SelectedFireButton = 3;
                    break;
                case "X":
                    SelectedFireButton = 4;
                    break;
            }
        }
    }

    /// <summary>
    /// Windows and Mac share the PC canvas. A platform with no case keeps the previous canvas,
    /// images and hold panel, which are null before the first match. Each Handle*Display also
    /// rebinds Fire1 to Fire4 and resyncs SelectedFireButton from SelectedKey[2].
    /// </summary>
    private void UpdateSelectedPanel()
    {

        switch (PlatformManager.Platform)
        {
            case PlatformManager.Platforms.Windows:
            case PlatformManager.Platforms.Mac:
                HandlePCDisplay();
                if(IsDebug)
                {
                    Debug.Log($"UpdateSelectedPanel called for PC");
                }
                selectedButtonImages = buttonImagesPC;
                selectedPanel = PCSwitchCanvas;
                break;
            case PlatformManager.Platforms.Switch:
                HandleSwitchDisplay();
                selectedButtonImages = buttonImages;
                selectedPanel = NintendoSwitchCanvas;
                break;

           case PlatformManager.Platforms.PlayStation:
                HandlePSDisplay();
                selectedButtonImages = buttonImagesPS;
                selectedPanel = PSSwitchCanvas;
                break;
            case PlatformManager.Platforms.Xbox:
                HandleXBoxDisplay();
                if(IsDebug)
                {
                    Debug.Log($"UpdateSelectedPanel called for XBOX");
                }
                selectedButtonImages = buttonImagesXBox;
                selectedPanel = XBoxSwitchCanvas;
                break;
            case PlatformManager.Platforms.AndroidTouch:
                HandleTouchDisplay();
                selectedButtonImages = buttonImagesTouch;
                selectedPanel = TouchCanvas;
                break;
        }
    }
    private void PlatformDetector_onPlatformChanged()
    {
        // A prompt on screen moves from the old platform's canvas to the new one.
        if (canRunUpdate)
            selectedPanel.SetActive(false);
        UpdateSelectedPanel();
        // Only a visible prompt is redrawn: PostDefault positions and activates the new canvas and
        // reapplies opacity and the hold panel.
        if (canRunUpdate)
            PostDefault();
    }

    /// <summary>
    /// Release of the pocket action, which drives Y (Fire3).
    /// </summary>
    private void SendToPocket_canceled(InputAction.CallbackContext obj)
    {
        hasSendToPocketStarted = false;

        if (SelectedFireButton == 3)
        {
            // Hold time restarts so the next press begins empty. After a tap the fill is left
            // full; after a hold it is emptied.
            holdTimeoutTime = 0;

            if (!isHold)
            {
                Fire3Button.fillAmount = 1;
            }

            if (isHold)
            {
                Fire3Button.fillAmount = 0f;
            }
        }
    }

    private void Drop_started(InputAction.CallbackContext obj)
    {
        hasDropStarted = true;
    }

    /// <summary>
    /// Release of the drop action, which drives B (Fire2), with the same rules as the pocket
    /// release.
    /// </summary>
    private void Drop_canceled(InputAction.CallbackContext obj)
    {
        hasDropStarted = false;

        if (SelectedFireButton == 2)
        {
            holdTimeoutTime = 0;

            if (!isHold)
            {
                Fire2Button.fillAmount = 1;
            }

            if (isHold)
            {
                Fire2Button.fillAmount = 0f;
            }
        }
    }

    private void SendToPocket_started(InputAction.CallbackContext obj)
    {
         hasSendToPocketStarted = true;
    }

    private void Interact_started(InputAction.CallbackContext obj)
    {
        hasInteractionStarted = true;
    }

    /// <summary>
    /// Release of the interact action, which drives A (Fire1). A tap shows a full fill for half a
    /// second through ResetFillAmount; a hold empties the fill at once.
    /// </summary>
    private void Interact_canceled(InputAction.CallbackContext obj)
    {
        hasInteractionStarted = false;

        if (SelectedFireButton == 1)
        {
            holdTimeoutTime  = 0;

            if (!isHold)
            {
                Fire1Button.fillAmount = 1;
                StartCoroutine(ResetFillAmount());
            }

            if (isHold)
            {
                Fire1Button.fillAmount = 0f;
            }
        }
    }

    /// <summary>
    /// WaitForSeconds runs on scaled game time. OnDestroy stops this coroutine with
    /// StopAllCoroutines.
    /// </summary>
    IEnumerator ResetFillAmount()
    {
        yield return new WaitForSeconds(0.5f);
        Fire1Button.fillAmount = 0;
    }

    /// <summary>
    /// Hold example with holdTimeout 2: after 0.5 s of holding the fill is 0.25. At 2 s it reaches
    /// 1 and, with shouldResetIfFull, drops back to 0 and climbs again.
    /// </summary>
    private void Update()
    {
        if (canRunUpdate)
        {
            if (isDefault)
            {
                if (selectedPanel != null)
                {
                    // Re-projected every frame so the prompt follows both the anchor and any
                    // camera movement; WorldToScreenPoint returns pixels, with depth in z.
                    selectedPanel.transform.position = MainCamera.WorldToScreenPoint(transformToShowThisOn.position) + offset;
                }

                if (hasInteractionStarted)
                {
                    if (SelectedFireButton == 1 && isHold)
                    {
                        holdTimeoutTime += Time.deltaTime;
                        Fire1Button.fillAmount = holdTimeoutTime / holdTimeout;

                        if (shouldResetIfFull && Fire1Button.fillAmount >= 1)
                        {
                            holdTimeoutTime = 0;

                            Fire1Button.fillAmount = 0;
                        }
                    }
                }

                if (hasDropStarted)
                {
                    if (SelectedFireButton == 2 && isHold)
                    {
                        holdTimeoutTime += Time.deltaTime;
                        Fire2Button.fillAmount = holdTimeoutTime / holdTimeout;

                        if (shouldResetIfFull && Fire2Button.fillAmount >= 1)
                        {
                            holdTimeoutTime = 0;

                            Fire2Button.fillAmount = 0;
                        }
                    }
                }

                // The pocket meter also handles taps: while a non-hold press is down the fill
                // stays empty, and the release handler then fills it.
                if (hasSendToPocketStarted)
                {
                    if (SelectedFireButton == 3)
                    {
                        if (isHold)
                        {
                            holdTimeoutTime += Time.deltaTime;
                            Fire3Button.fillAmount = holdTimeoutTime / holdTimeout;

                            if (shouldResetIfFull && Fire3Button.fillAmount >= 1)
                            {
                                holdTimeoutTime = 0;

                                Fire3Button.fillAmount = 0;
                            }
                        }
                        else
                        {
                            Fire3Button.fillAmount = 0;
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Fire4 has no meter here; the Unity object checks skip images that were never bound.
    /// </summary>
    void HandleReset()
    {
        if (Fire1Button)
        {
            Fire1Button.fillAmount = 0;
        }

        if (Fire2Button)
        {
            Fire2Button.fillAmount = 0;
        }

        if (Fire3Button)
        {
            Fire3Button.fillAmount = 0;
        }
    }

    /// <summary>
    /// Hold time is cleared so a new prompt starts empty. The key and hold panel are resolved
    /// before the panel is placed and shown.
    /// </summary>
    private void Initialize()
    {
        if(isDefault)
        {
            holdTimeoutTime = 0;
            GetMarkerInfoFromDefault();
            PostDefault();
        }
    }

    /// <summary>
    /// Positioning before SetActive means the first visible frame is already on the anchor. Needs
    /// selectedPanel, MainCamera and transformToShowThisOn to be set.
    /// </summary>
    private void PostDefault()
    {
        selectedPanel.transform.position = MainCamera.WorldToScreenPoint(transformToShowThisOn.position) + offset;

        selectedPanel.SetActive(true);
        UpdateButtonOpacity();
    }

    /// <summary>
    /// Resyncs SelectedFireButton from SelectedKey[2] and shows the hold panel only in hold mode;
    /// HoldPanel must be bound.
    /// </summary>
    private void GetMarkerInfoFromDefault()
    {
        if (markerManagerDefault == null)
        {
            GetDefaultMarker();
        }

        if(isHold)
        {
            HoldPanel.SetActive(true);
        }
        else
        {
            HoldPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Public reset that acts only while the prompt is in use. Unlike HandleReset it also clears
    /// Fire4 and has no null checks, so all four images must be bound.
    /// </summary>
    public void ResetFillValue()
    {
        if (!isEnabledForUse)
        {
            return;
        }

        Fire1Button.fillAmount = 0;
        Fire2Button.fillAmount = 0;
        Fire3Button.fillAmount = 0;
        Fire4Button.fillAmount = 0;
    }

    private void UpdateSelectedKeyTo(string keyName, bool shouldReset)
    {
        // Opacity is redrawn only when the button actually changes. An unknown keyName leaves both
        // the key and the highlight untouched.
        OldSelectedFireButton = SelectedFireButton;
        Debug.Log("UpdateSelectedKeyTo: " + keyName);
        // Fire1 to Fire4 map to A, B, Y, X and numbers 1 to 4. For example, from B (2), "Fire3"
        // gives "Y" and 3, which differs, so the buttons are redrawn.
        switch (keyName)
        {
            case "Fire1":
                SelectedKey[2] = "A";
                SelectedFireButton = 1;
                break;
            case "Fire2":
                SelectedKey[2] = "B";
                SelectedFireButton = 2;
                break;
            case "Fire3":
                SelectedKey[2] = "Y";
                SelectedFireButton = 3;
                break;
            case "Fire4":
                SelectedKey[2] = "X";
                SelectedFireButton = 4;
                break;
        }

        if (OldSelectedFireButton != SelectedFireButton)
        {
            // On touch only the selected key's button shows, so the shown button follows the key.
            if (PlatformManager.Platform == PlatformManager.Platforms.AndroidTouch)
                HandleTouchDisplay();
            // Both branches apply the same opacity and hold panel; only the no-coroutine path
            // returns early when no platform images are bound.
            if (shouldReset)
            {
                UpdateButtonOpacity();
            }
            else
            {
                HandleButtonOpacityNoCoroutine();
            }
        }
    }

    /// <summary>
    /// Dims every image of the current platform, raises the selected one to alpha 1 (A=0, B=1, X=2,
    /// Y=3) and sets the hold panel. selectedButtonImages and HoldPanel must be bound.
    /// </summary>
    private void UpdateButtonOpacity()
    {

        foreach (var image in selectedButtonImages)
        {
            HandleButtonOpacity(image, UnselectedItemsOpacity);
        }

        switch (SelectedKey[2])
        {
            case "A":
                HandleButtonOpacity(selectedButtonImages[0], 1);
                break;
            case "B":
                HandleButtonOpacity(selectedButtonImages[1], 1);
                break;
            case "Y":
                HandleButtonOpacity(selectedButtonImages[3], 1);
                break;
            case "X":
                HandleButtonOpacity(selectedButtonImages[2], 1);
                break;
        }

        if (isHold)
        {
            HoldPanel.SetActive(true);
        }
        else
        {
            HoldPanel.SetActive(false);
        }
    }

    private void HandleButtonOpacityNoCoroutine()
    {

        if (selectedButtonImages == null)
            return;
  
        foreach (var image in selectedButtonImages)
        {
            HandleButtonOpacity(image, UnselectedItemsOpacity);
        }

        switch (SelectedKey[2])
        {
            case "A":
                HandleButtonOpacity(selectedButtonImages[0], 1);
                break;
            case "B":
                HandleButtonOpacity(selectedButtonImages[1], 1);
                break;
            case "Y":
                HandleButtonOpacity(selectedButtonImages[3], 1);
                break;
            case "X":
                HandleButtonOpacity(selectedButtonImages[2], 1);
                break;
        }

        if (isHold)
        {
            HoldPanel.SetActive(true);
        }
        else
        {
            HoldPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Dims every PlayStation button and binds fill slots 2 and 3 to Fire4 and Fire3 so they match
    /// the X and Y image slots. It then highlights the selected key, sets SelectedFireButton and
    /// picks the PlayStation hold panel.
    /// </summary>
    private void HandlePSDisplay()
    {
        //fill Fire index
        foreach (var image in buttonImagesPS)
        {
            HandleButtonOpacity(image, UnselectedItemsOpacity);
        }

        Fire1Button = PSFillImages[0];
        Fire2Button = PSFillImages[1];
        Fire4Button = PSFillImages[2];
        Fire3Button = PSFillImages[3];

        switch (SelectedKey[2])
        {
            case "A":
                HandleButtonOpacity(buttonImagesPS[0], 1);
                SelectedFireButton = 1;
                break;
            case "B":
                HandleButtonOpacity(buttonImagesPS[1], 1);
                SelectedFireButton = 2;
                break;
            case "Y":
                HandleButtonOpacity(buttonImagesPS[3], 1);
                SelectedFireButton = 3;
                break;
            case "X":
                HandleButtonOpacity(buttonImagesPS[2], 1);
                SelectedFireButton = 4;
                break;
        }

        HoldPanel = HoldPanelPS;
    }

    /// <summary>
    /// Same steps as the PlayStation version, using the Nintendo Switch arrays and hold panel.
    /// </summary>
    private void HandleSwitchDisplay()
    {
        //fill Fire index
        foreach (var image in buttonImages)
        {
            HandleButtonOpacity(image, UnselectedItemsOpacity);
        }

        Fire1Button = switchFillImages[0];
        Fire2Button = switchFillImages[1];
        Fire4Button = switchFillImages[2];
        Fire3Button = switchFillImages[3];

        switch (SelectedKey[2])
        {
            case "A":
                HandleButtonOpacity(buttonImages[0], 1);
                SelectedFireButton = 1;
                break;
            case "B":
                HandleButtonOpacity(buttonImages[1], 1);
                SelectedFireButton = 2;
                break;
            case "Y":
                HandleButtonOpacity(buttonImages[3], 1);
                SelectedFireButton = 3;
                break;
            case "X":
                HandleButtonOpacity(buttonImages[2], 1);
                SelectedFireButton = 4;
                break;
        }

        HoldPanel = HoldPanelSwitch;
    }

    /// <summary>
    /// Same steps, using the Xbox arrays and hold panel.
    /// </summary>
    private void HandleXBoxDisplay()
    {
        //fill Fire index
        foreach (var image in buttonImagesXBox)
        {
            HandleButtonOpacity(image, UnselectedItemsOpacity);
        }

        Fire1Button = XBoxFillImages[0];
        Fire2Button = XBoxFillImages[1];
        Fire4Button = XBoxFillImages[2];
        Fire3Button = XBoxFillImages[3];

        switch (SelectedKey[2])
        {
            case "A":
                HandleButtonOpacity(buttonImagesXBox[0], 1);
                SelectedFireButton = 1;
                break;
            case "B":
                HandleButtonOpacity(buttonImagesXBox[1], 1);
                SelectedFireButton = 2;
                break;
            case "Y":
                HandleButtonOpacity(buttonImagesXBox[3], 1);
                SelectedFireButton = 3;
                break;
            case "X":
                HandleButtonOpacity(buttonImagesXBox[2], 1);
                SelectedFireButton = 4;
                break;
        }
        HoldPanel = HoldPanelXBox;
    }

    /// <summary>
    /// Touch buttons are hidden and shown rather than dimmed; the fill slots keep the A, B, X, Y
    /// order.
    /// </summary>
    private void HandleTouchDisplay()
    {
        //fill Fire index

        HandleTouchButtonDisplay(ButtonATouch, false);
        HandleTouchButtonDisplay(ButtonBTouch, false);
        HandleTouchButtonDisplay(ButtonYTouch, false);
        HandleTouchButtonDisplay(ButtonXTouch, false);

        Fire1Button = TouchFillImages[0];
        Fire2Button = TouchFillImages[1];
        Fire4Button = TouchFillImages[2];
        Fire3Button = TouchFillImages[3];

        switch (SelectedKey[2])
        {
            case "A":
                HandleTouchButtonDisplay(ButtonATouch, true);
                SelectedFireButton = 1;
                break;
            case "B":
                HandleTouchButtonDisplay(ButtonBTouch, true);
                SelectedFireButton = 2;
                break;
            case "Y":
                HandleTouchButtonDisplay(ButtonYTouch, true);
                SelectedFireButton = 3;
                break;
            case "X":
                HandleTouchButtonDisplay(ButtonXTouch, true);
                SelectedFireButton = 4;
                break;
        }

        HoldPanel = HoldPanelXBox;
    }

    /// <summary>
    /// Same steps, using the PC arrays and hold panel.
    /// </summary>
    private void HandlePCDisplay()
    {
 
        //fill Fire index
        foreach(var image in buttonImagesPC)
        {
            HandleButtonOpacity(image, UnselectedItemsOpacity);
        }

        Fire1Button = PCFillImages[0];
        Fire2Button = PCFillImages[1];
        Fire4Button = PCFillImages[2];
        Fire3Button = PCFillImages[3];

        switch(SelectedKey[2])
        {
            case "A":
                HandleButtonOpacity(buttonImagesPC[0], 1);
                SelectedFireButton = 1; 
                break;
            case "B":
                HandleButtonOpacity(buttonImagesPC[1], 1);
                SelectedFireButton = 2;
                break;
            case "Y":
                HandleButtonOpacity(buttonImagesPC[3], 1);
                SelectedFireButton = 3;
                break;
            case "X":
                HandleButtonOpacity(buttonImagesPC[2], 1);
                SelectedFireButton = 4;
                break;
        }

        HoldPanel = HoldPanelPC;
    }

    /// <summary>
    /// Color is a struct, so the whole value is rebuilt from the old red, green and blue plus the
    /// new alpha.
    /// </summary>
    void HandleButtonOpacity(Image image, float Opacity)
    {
        image.color = new Color(image.color.r, image.color.g, image.color.b, Opacity);
    }

    /// <summary>
    /// Deactivating the GameObject also stops the button from receiving touches.
    /// </summary>
    void HandleTouchButtonDisplay(Button button, bool isVisible)
    {
        if (isVisible)
        {
            button.gameObject.SetActive(true);
        }
        else
        {
            button.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Disabling the action map stops the started and canceled callbacks until the next show. Fire1
    /// to Fire3 are emptied and the canvas is hidden.
    /// </summary>
    void HandleDisable()
    {
        canRunUpdate = false;

        if (isDefault)
        {
            playerInputActions.MarkerManager.Disable();

            if (Fire1Button != null)
            {
                Fire1Button.fillAmount = 0;
            }

            if(Fire2Button != null)
            {
                Fire2Button.fillAmount = 0;
            }

            if (Fire3Button != null)
            {
                Fire3Button.fillAmount = 0;
            }

            if(HoldPanelSwitch != null)
            {
                HoldPanelSwitch.SetActive(false);
            }


            if (selectedPanel != null)
            {
                selectedPanel.SetActive(false);
            }
        }

        isEnabledForUse = false;
    }

    /// <summary>
    /// The static events would keep calling this component after destruction, so every handler is
    /// removed. Removing one that was never added, as on a non-default instance, does nothing.
    /// </summary>
    private void OnDestroy()
    {
        playerInputActions.MarkerManager.Interact.canceled -= Interact_canceled;
        playerInputActions.MarkerManager.Interact.started -= Interact_started;
        playerInputActions.MarkerManager.SendToPocket.canceled -= SendToPocket_canceled;
        playerInputActions.MarkerManager.SendToPocket.started -= SendToPocket_started;
        playerInputActions.MarkerManager.Drop.canceled -= Drop_canceled;
        playerInputActions.MarkerManager.Drop.started -= Drop_started;
        playerInputActions.MarkerManager.Close.performed -= Close_performed;

        PlatformDetector.onPlatformChanged -= PlatformDetector_onPlatformChanged;


        CraftingItem.onMarkerShowNotify -= onMarkerShowNotify;
        CraftingItem.onMarkerHideNotify -= onMarkerHideNotify;
        CraftingItem.onMarkerUpdateKey -= onMarkerUpdateKey;

        MarkerHandler.onMarkerShowNotify -= onMarkerShowNotify;
        MarkerHandler.onMarkerHideNotify -= onMarkerHideNotify;
        MarkerHandler.onMarkerReset -= onMarkerReset;
        MarkerHandler.onMarkerUpdateKeyWithHold -= onMarkerUpdateKeyWithHold;

        BuySellTalkManager.onMarkerShowNotify -= onMarkerShowNotify;
        BuySellTalkManager.onMarkerHideNotify -= onMarkerHideNotify;

        CarryableItem.onMarkerShowNotify -= onMarkerShowNotify;
        CarryableItem.onMarkerHideNotify -= onMarkerHideNotify;

        DialogManager.onMarkerShowNotify -= onMarkerShowNotify;
        DialogManager.onMarkerHideNotify -= onMarkerHideNotify;

        CraftingInitiator.onMarkerUpdateKeyWithHold -= onMarkerUpdateKeyWithHold;

        StudyTableHandler.onMarkerUpdateKeyWithHold -= onMarkerUpdateKeyWithHold;

        BooksDepositHandler.onMarkerShowNotify -= onMarkerShowNotify;
        BooksDepositHandler.onMarkerHideNotify -= onMarkerHideNotify;

        ItemExtractor.onMarkerShowNotify -= onMarkerShowNotify;
        ItemExtractor.onMarkerHideNotify -= onMarkerHideNotify;

        PlowedLandManager.onMarkerShowNotify -= onMarkerShowNotify;
        PlowedLandManager.onMarkerHideNotify -= onMarkerHideNotify;

        SermonBeliever.onMarkerShowNotify -= onMarkerShowNotify;
        SermonBeliever.onMarkerHideNotify -= onMarkerHideNotify;

        DoctorFirstRunEnd.onMarkerHideNotify -= onMarkerHideNotify;

        StopAllCoroutines();
    }

    /// <summary>
    /// Enables input before Initialize so presses are caught from the first shown frame;
    /// isEnabledForUse unlocks ResetFillValue.
    /// </summary>
    void InitializeStuff()
    {
        playerInputActions.MarkerManager.Enable();
        isEnabledForUse = true;
        Initialize();
    }
}
