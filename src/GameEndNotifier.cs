/*
 * Shows the end-of-game canvas as soon as this object is enabled: it hides the player, marks the
 * sleep initiator as ending the game and switches input to the GameEndNotifier map. The Close
 * action reverses this by hiding the canvas and markers, returning control to the Player map,
 * reactivating the player and deactivating this object so it can be enabled again later.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class GameEndNotifier : MonoBehaviour
{
    public SleepInitiator sleepInitiator;
    public GameObject GameEndNotifierCanvas;
    public MarkerHandler markerHandler;
    public GameObject MarkerParent;

    PlayerInputActions playerInputActions;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }
    void Start()
    {
        playerInputActions.GameEndNotifier.Close.performed += Close_performed;
    }
    private void Close_performed(InputAction.CallbackContext obj)
    {
        playerInputActions.GameEndNotifier.Disable();
        GameEndNotifierCanvas.SetActive(false);
        MarkerParent.SetActive(false);
        markerHandler.enabled = false;
        playerInputActions.Player.Enable();

        var playerControllerManager = FindObjectOfType<PlayerControllerManager>();
        playerControllerManager.playerController.gameObject.SetActive(true);
        playerControllerManager.playerController.HandleDialogHiding();
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnEnable()
    {
        // The player is found before it is deactivated, since FindObjectOfType skips inactive
        // objects; on close it is reached through PlayerControllerManager instead.
        FindObjectOfType<PlayerController>().gameObject.SetActive(false);
        playerInputActions.GameEndNotifier.Enable();
        sleepInitiator.isGameEnding = true;
        GameEndNotifierCanvas.SetActive(true);
    }
}
