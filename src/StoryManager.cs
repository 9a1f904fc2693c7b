/*
 * Runs the intro: two logos, then a chain of dialog objects stepped with the EntryScreenOptions
 * Interact action, plus a hold-to-skip that jumps to the last dialog object. Logo1 appears two
 * seconds after Start. ShowBroculaLogo hides it and shows Logo2 a second later, and
 * ShowFirstDialog ends the logo phase by showing the first dialog. Neither of those, nor
 * StartSkipping, is called within this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour
{
    /// <summary>
    /// Minimum number of seconds a dialog stays before Interact may advance it; the countdown only
    /// runs once the logos are done.
    /// </summary>
    public float DialogTimeout;
    private float TotalTimeToSkip = 2f;
    /// <summary>
    /// Seconds Interact has been held; Interact_started sets it back to 0 and Update adds to it.
    /// </summary>
    private float CurrentSkipTime = 2f;
    public List<GameObject> DialogObjects;

    private float CurrentDialogTimeout;
    private int dialogNum = 0;
    private bool isShowingLogos = false;

    private PlayerInputActions playerInputActions;

    public GameObject Logo1;
    public GameObject Logo2;
    public Image SkipButton;


    //Input
    private bool isSkippingStarted = false;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }


    // Start is called before the first frame update
    void Start()
    {
        isShowingLogos = true;
        CurrentDialogTimeout = DialogTimeout;
        StartCoroutine(MainLogo());

        playerInputActions.EntryScreenOptions.Interact.performed += Interact_performed; ;
        playerInputActions.EntryScreenOptions.Interact.started += Interact_started;
        playerInputActions.EntryScreenOptions.Interact.canceled += Interact_canceled; ;
    }

    /// <summary>
    /// Releasing resets the hold and empties the skip image, so skipping takes one unbroken
    /// two-second hold.
    /// </summary>
    private void Interact_canceled(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {
        isSkippingStarted = false;
        CurrentSkipTime = 0;

        Image skipImg = SkipButton.GetComponent<Image>();
        if(skipImg != null)
        {
            skipImg.fillAmount = 0;
        }

    }

    private void Interact_started(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {
        isSkippingStarted = true;
        CurrentSkipTime = 0;
    }

    /// <summary>
    /// A press advances only after the logo phase and only once the current dialog's DialogTimeout
    /// has run out; each advance restarts that countdown.
    /// </summary>
    private void Interact_performed(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {
        if (!isShowingLogos && CurrentDialogTimeout <= 0f)
        {
            CurrentDialogTimeout = DialogTimeout;
            ShowNextDialog();
        }
    }

    private void OnEnable()
    {
        // Awake has already created the instance, since it runs before OnEnable.
        playerInputActions.EntryScreenOptions.Enable();
    }



    // Update is called once per frame
    void Update()
    {
        if (!isShowingLogos)
        {
            if (CurrentDialogTimeout > 0)
            {
                CurrentDialogTimeout = CurrentDialogTimeout - Time.deltaTime;
            }
        }

        if (isSkippingStarted)
        {
            CurrentSkipTime = CurrentSkipTime + Time.deltaTime;

            SkipButton.fillAmount = CurrentSkipTime / TotalTimeToSkip;

            // Reaching two seconds turns input off and shows the last dialog object; earlier
            // dialogs are not hidden here.
            if (CurrentSkipTime >= TotalTimeToSkip)
            {
                playerInputActions.EntryScreenOptions.Disable();
                DialogObjects[DialogObjects.Count - 1].SetActive(true);
            }
        }
    }

    public void StartSkipping()
    {
        isSkippingStarted = true;
    }

    public void ShowFirstDialog()
    {
        DialogObjects[0].SetActive(true);
        CurrentDialogTimeout = DialogTimeout;
        isShowingLogos = false;
    }

    /// <summary>
    /// Hides the current dialog and shows the next. Once the index reaches the last element, input
    /// is turned off, so Interact does not move past the end; with 4 objects, for example,
    /// advancing to index 3 disables the map.
    /// </summary>
    public void ShowNextDialog()
    {
        DialogObjects[dialogNum].SetActive(false);
        dialogNum = dialogNum + 1;
        if (dialogNum >= DialogObjects.Count - 1)
        {
            playerInputActions.EntryScreenOptions.Disable();
        }

        DialogObjects[dialogNum].SetActive(true);
    }

    public void ShowBroculaLogo()
    {
        Logo1.SetActive(false);
        StartCoroutine(BroculaLogo());
    }

    IEnumerator MainLogo()
    {
        yield return new WaitForSeconds(2f);
        Logo1.SetActive(true);
    }

    IEnumerator BroculaLogo()
    {
        yield return new WaitForSeconds(1f);
        Logo2.SetActive(true);
    }
}
