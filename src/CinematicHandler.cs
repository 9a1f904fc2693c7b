/*
 * Plays an intro video that the player can skip by holding the interact input until a gauge fills;
 * a full gauge or the video's end disables the screen's input map and activates the object that
 * loads the main city. The close input toggles pause. The input actions are built in Awake,
 * enabled in OnEnable and subscribed in Start, and Update advances the gauge from the flag and
 * timer that the started and canceled handlers reset.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.Video;
using Image = UnityEngine.UI.Image;

public class CinematicHandler : MonoBehaviour
{
    private float CurrentSkipTime = 2f;
    private float TotalTimeToSkip = 2f;
    public Image SkipButton;
    private PlayerInputActions playerInputActions;

    public GameObject LoadMainCityObject;
    public VideoPlayer videoPlayer;
    public Image PlayPauseButton;
    private bool isSkippingStarted= false;
    private bool isPaused;
    
    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    private void Start()
    {
        isPaused = false;
        playerInputActions.EntryScreenOptions.Interact.started += Interact_started;
        playerInputActions.EntryScreenOptions.Interact.canceled += Interact_canceled;
        playerInputActions.EntryScreenOptions.Close.performed += Close_performed;

        videoPlayer.loopPointReached += VideoPlayer_loopPointReached;
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        // Each close press flips the state, so presses alternate pause and resume; an icon fill of
        // 1 marks paused and 0 marks playing.
        isPaused = !isPaused;
        if (isPaused)
        {
            PlayPauseButton.fillAmount = 1f;
            videoPlayer.Pause();
        }
        else
        {
            PlayPauseButton.fillAmount = 0f;
            videoPlayer.Play();
        }
    }

    private void VideoPlayer_loopPointReached(VideoPlayer source)
    {
        playerInputActions.EntryScreenOptions.Disable();
        LoadMainCityObject.SetActive(true);
    }

    private void Interact_canceled(InputAction.CallbackContext obj)
    {
        isSkippingStarted = false;
        // Releasing before the gauge fills drops all progress, so the next hold starts again from
        // zero.
        CurrentSkipTime = 0f;
        var skipImage = SkipButton.GetComponent<Image>();
        if (skipImage != null)
        {
            skipImage.fillAmount = 0f;
        }
    }

    private void Interact_started(InputAction.CallbackContext obj)
    {
        isSkippingStarted = true;
        CurrentSkipTime = 0f;
    }

    private void OnEnable()
    {
        playerInputActions.EntryScreenOptions.Enable();
    }

    void Update()
    {
        if (isSkippingStarted)
        {
            CurrentSkipTime += Time.deltaTime;
            // Fill is the held fraction of the skip time: after 1 second of a 2-second hold it is
            // 0.5, and it reaches 1 at 2 seconds.
            SkipButton.fillAmount = CurrentSkipTime / TotalTimeToSkip;
            if (CurrentSkipTime >= TotalTimeToSkip)
            {
                playerInputActions.EntryScreenOptions.Disable();
                LoadMainCityObject.SetActive(true);
            }
        }
        


    }

    
}
