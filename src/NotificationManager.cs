/*
 * Shows a notification by instantiating a given prefab under this object, and puts the player
 * controller into its dialog state until the message is dismissed. UpdateMessage enables the
 * NotificationManager input map. An Interact press then calls HideMessage, which ends the dialog
 * state and fires the hide animation trigger. HandleHideNotificationComplete then disables the
 * map, destroys the message and deactivates this object.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Tables;
using UnityEngine.UI;

public class NotificationManager : MonoBehaviour
{
    private GameObject NotificationMessage;
    private Animator animator;

    private bool isShowingNotification = false;
    private PlayerInputActions playerInputActions;

    private void Awake()
    {
        // The input actions are created in Awake so that Start can subscribe to them and
        // UpdateMessage can enable them.
        playerInputActions = new PlayerInputActions();
    }

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        playerInputActions.NotificationManager.Interact.performed += Interact_performed;
    }

    private void Interact_performed(InputAction.CallbackContext obj)
    {
        // The flag is cleared on the first press, so further Interact presses during the hide
        // animation do not fire the trigger again.
        if (isShowingNotification)
        {
            HideMessage();
        }
    }

    public void UpdateMessage(GameObject gm)
    {
        isShowingNotification = true;
        playerInputActions.NotificationManager.Enable();
        FindObjectOfType<PlayerController>().HandleDialogShowing();
        // Each call makes a new copy. The field keeps only the latest one, and only that one is
        // destroyed in HandleHideNotificationComplete.
        this.NotificationMessage = Instantiate(gm,transform);
        this.NotificationMessage.transform.SetParent(transform, true);
    }

    private void HideMessage()
    {
        FindObjectOfType<PlayerController>().HandleDialogHiding();
        animator.SetTrigger("HideNotification");
        isShowingNotification = false;
    }

    public void HandleHideNotificationComplete()
    {
        playerInputActions.NotificationManager.Disable();
        Destroy(NotificationMessage);
        gameObject.SetActive(false);
    }


    private void OnDestroy()
    {
        playerInputActions.NotificationManager.Interact.performed -= Interact_performed;
    }
}
