/*
 * Waits for a first Interact press or a call to HandleFirstTouch. After 0.1 seconds it shows
 * MessagePanel and hides both "press any key" prompts. hasPlayedOnce stops this from happening
 * again. The Interact path also turns off its input map straight away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

//MainScreenCanvasManager

public class MainScreenCanvasManager : MonoBehaviour
{
    public GameObject MessagePanel;
    public GameObject PressAnykeyText;
    public GameObject PressAnykeyTouchButton;
    public GameObject ControlsPanel;

    private PlayerInputActions playerInputActions;
    /// <summary>
    /// Set at the end of ShowMessagepanel, not when the press arrives.
    /// </summary>
    private bool hasPlayedOnce;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    // Start is called before the first frame update
    void Start()
    {
        playerInputActions.MainScreenCanvasManager.Interact.performed += Interact_performed;
    }

    private void OnEnable()
    {
        playerInputActions.MainScreenCanvasManager.Enable();
    }

    private void OnDisable()
    {
        playerInputActions.MainScreenCanvasManager.Disable();
    }

    private void OnDestroy()
    {
        playerInputActions.MainScreenCanvasManager.Interact.performed -= Interact_performed;
    }

    private void Interact_performed(InputAction.CallbackContext obj)
    {
        if (!hasPlayedOnce)
        {
            StartCoroutine(ShowMessagepanel());
            // Turning off the map stops further presses from reaching Interact_performed.
            playerInputActions.MainScreenCanvasManager.Disable();
        }
    }

    public void HandleFirstTouch()
    {
        if(!hasPlayedOnce)
        {
            StartCoroutine(ShowMessagepanel());
        }
    }

    IEnumerator ShowMessagepanel()
    {
        // The panel appears only after this 0.1 second wait.
        yield return new WaitForSeconds(.1f);
        MessagePanel.SetActive(true);
        hasPlayedOnce = true;
        PressAnykeyText.SetActive(false);
        PressAnykeyTouchButton.SetActive(false);
    }
}
