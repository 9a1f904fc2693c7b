/*
 * Runs the end of the game when this object is enabled. It enables a close input map, hides the
 * player, puts the bed to sleep through HandleSleepAfterGameEnd and resets each listed character's
 * destination. One second later the achievement tracker's end screen is handled and the end canvas
 * is shown, and only then can the close input hide the canvas and deactivate this object. Two
 * seconds after that, the characters are hidden.
 */
using CodeMonkey.Utils;
using StarterAssets;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class StartSleepingForever : MonoBehaviour
{
   
    public SleepInitiator sleepInitiator;
    public List<CharacterController> characterControllers;
    public GameObject EndGameCanvas;
    private PlayerInputActions playerInputActions;
    private bool CanReturnToTitleScreen;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    // Start is called before the first frame update
    void Start()
    {
        playerInputActions.GameEndNotifier.Close.performed += Close_performed;
    }

    /// <summary>
    /// The flag ignores presses made before the end canvas appears.
    /// </summary>
    private void Close_performed(InputAction.CallbackContext obj)
    {
        if (CanReturnToTitleScreen)
        {
            EndGameCanvas.SetActive(false);
            playerInputActions.GameEndNotifier.Disable();
            gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        playerInputActions.GameEndNotifier.Enable();
        // The player is hidden before the bed call, so HandleSleep there finds no active player
        // and keeps its stored one.
        FindObjectOfType<PlayerController>().gameObject.SetActive(false);
        sleepInitiator.HandleSleepAfterGameEnd();

        foreach(CharacterController characterController in characterControllers)
        {
            characterController.HandleResetDestination(false);
        }

        StartCoroutine(ShowEndScreen());
     


    }

    IEnumerator ShowEndScreen()
    {
        yield return new WaitForSeconds(1f);
        FindObjectOfType<AchievementTracker>().HandleEndScreen();
        EndGameCanvas.SetActive(true);
        CanReturnToTitleScreen = true;
        StartCoroutine(HideCharacters());

    }

    IEnumerator HideCharacters()
    {
        yield return new WaitForSeconds(2f);
        foreach (CharacterController characterController in characterControllers)
        {
            characterController.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        playerInputActions.GameEndNotifier.Close.performed -= Close_performed;
    }
}
