using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class SpashScreenManager : MonoBehaviour
{
    public GameObject NextImage;

    public int ToDoOp = 0;
    AudioSource audioSource;


    PlayerInputActions playerInputActions;

    bool hasLoadedEntryScene;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        Application.targetFrameRate = 60;
        VideoPlayer videoPlayer = GetComponent<VideoPlayer>();
        // Without a VideoPlayer, only input advances this screen.
        if (videoPlayer != null)
        {
            videoPlayer.loopPointReached += EndReached;
        }

        audioSource = GetComponent<AudioSource>();



        playerInputActions.SplashScreenManager.Enable();
        playerInputActions.SplashScreenManager.any.performed += HandleNextClick;
    }

    void EndReached(VideoPlayer vp)
    {
        NextImage.SetActive(true);
        gameObject.SetActive(false);
    }

    public void HandleNextClick(InputAction.CallbackContext obj)
    {
        playerInputActions.SplashScreenManager.any.performed -= HandleNextClick;
        playerInputActions.SplashScreenManager.Disable();
        if (ToDoOp == 1)
        {
            NextImage.SetActive(true);
            Destroy(gameObject);
        }
        else if (ToDoOp == 2)
        {
            GotoEntryScene();
        }

    }

    public void GotoEntryScene()
    {
        // hasLoadedEntryScene keeps a second call, from input or elsewhere, from loading the scene
        // again.
        if (!hasLoadedEntryScene)
        {
            playerInputActions.SplashScreenManager.any.performed -= HandleNextClick;
            playerInputActions.SplashScreenManager.Disable();

            // Loads build index 1 from the Build Settings scene list.
            SceneManager.LoadScene(1);
            hasLoadedEntryScene = true;
        }
    }

    public void PlayBlink()
    {
        // Uses the AudioSource fetched in Start.
        audioSource.Play();
    }
}
