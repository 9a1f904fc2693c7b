/*
 * Shows the blueprint canvas and panel whenever this object is enabled, and tells the
 * PlayerController that a dialog is showing. It also turns on the Blueprint input map. The Close
 * action undoes all of this and then deactivates this object.
 */
using UnityEngine;
using UnityEngine.InputSystem;

//BluePrintOpener

public class BluePrintOpener : MonoBehaviour
{
    public GameObject BluePrintCanvas;
    public GameObject BluePrintPanel;

    private PlayerInputActions playerInputActions;
    /// <summary>
    /// Lets Close act only between OnEnable and OnDisable.
    /// </summary>
    private bool isOpen;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    private void OnDisable()
    {
        playerInputActions.Blueprint.Disable();
        isOpen = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        playerInputActions.Blueprint.Close.performed += Close_performed;
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        if(isOpen)
        {
            BluePrintCanvas.SetActive(false);
            BluePrintPanel.SetActive(false);
            FindObjectOfType<PlayerController>().HandleDialogHiding();
            // Deactivating this object runs OnDisable, which turns off the Blueprint map and
            // clears isOpen.
            gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        BluePrintCanvas.SetActive(true);
        BluePrintPanel.SetActive(true);
        FindObjectOfType<PlayerController>().HandleDialogShowing();
        playerInputActions.Blueprint.Enable();
        isOpen = true;
    }
}
