/*
 * Runs the NPC list screen. Enabling it freezes scaled time and turns on its input map. Close
 * restores time, gives control back to the player and hides the screen. The two switch actions
 * hide it and show the settings or inventory canvas taken from AllCanvasManager. Awake must create
 * the input actions before OnEnable and Start use them.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class NPCListCanvasManager : MonoBehaviour
{
    //These gameobjects are used to know which character to select in the NPCList
    public GameObject MayorPanel;
    public GameObject FarmerPanel;
    public GameObject LibrarianPanel;
    public GameObject WitchPanel;
    private PlayerInputActions playerInputActions;

    void Start()
    {
        // The handlers attach once in Start and detach only in OnDestroy, so they stay attached
        // while the screen is hidden and shown again.
        playerInputActions.NPCListCanvas.Switch.performed += Switch_performed;
        playerInputActions.NPCListCanvas.SwitchLeft.performed += SwitchLeft_performed;
        playerInputActions.NPCListCanvas.Close.performed += Close_performed;
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        // This undoes the timeScale of 0 set in OnEnable.
        Time.timeScale = 1;
        // The pause screen that led here froze the player; closing the list gives control back.
        FindObjectOfType<PlayerController>().HandleDialogHiding();
        playerInputActions.NPCListCanvas.Disable();
        gameObject.SetActive(false);
    }

    private void Switch_performed(InputAction.CallbackContext obj)
    {
        // The map is disabled before hiding so that its actions stop firing while another canvas
        // is up.
        playerInputActions.NPCListCanvas.Disable();
        playerInputActions.SettingsScreen.Enable();
        FindObjectOfType<AllCanvasManager>().GetSettingsCanvas().SetActive(true);
        gameObject.SetActive(false);
    }

    private void SwitchLeft_performed(InputAction.CallbackContext obj)
    {
        playerInputActions.NPCListCanvas.Disable();
        playerInputActions.SettingsScreen.Enable();
        FindObjectOfType<AllCanvasManager>().GetInventoryCanvas().SetActive(true);
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        playerInputActions.NPCListCanvas.Switch.performed -= Switch_performed;
        playerInputActions.NPCListCanvas.SwitchLeft.performed -= SwitchLeft_performed;
        playerInputActions.NPCListCanvas.Close.performed -= Close_performed;
    }

    private void OnEnable()
    {
        // Scaled time stays frozen while the list is open. Close sets it back to 1, but both
        // switch actions leave it at 0.
        Time.timeScale = 0;
        playerInputActions.NPCListCanvas.Enable();
    }
    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }
}
