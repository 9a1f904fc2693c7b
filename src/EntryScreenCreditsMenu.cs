/*
 * Closes this panel and reopens the selection panel, either through HandleBackButtonClick from a
 * button or through the Close action of the EntryScreenOptions input map while isOpen is set.
 * Awake builds the input actions first, OnEnable and OnDisable switch the map on and off with the
 * object, and the Close handler stays attached from Start until destroy.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class EntryScreenCreditsMenu : MonoBehaviour
{
    public bool isOpen;
    public GameObject SelectionPanel;
    PlayerInputActions playerInputActions;
    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    private void Start()
    {
        playerInputActions.EntryScreenOptions.Close.performed += Close_performed;
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            HandleBackButtonClick();
        }
    }

    private void OnEnable()
    {
        playerInputActions.EntryScreenOptions.Enable();
    }

    public void HandleBackButtonClick()
    {
        SelectionPanel.SetActive(true);
        // Sets isReady on the EntryScreenOptionsSelector, a component that SelectionPanel must
        // carry.
        SelectionPanel.GetComponent<EntryScreenOptionsSelector>().isReady = true;
        isOpen = false;
        // Deactivating this object also runs OnDisable, which switches the input map off until the
        // panel is shown again.
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        playerInputActions.EntryScreenOptions.Disable();
    }

    private void OnDestroy()
    {
        playerInputActions.EntryScreenOptions.Close.performed -= Close_performed;
    }
}
