/*
 * Turns two presses of a Close action within two seconds into a global force close: when a
 * CraftingCanvasManager exists, the player's dialog is hidden and a static event tells subscribers
 * to shut their panels. A ShiftLeft press clears the press count. The class also keeps inspector
 * references to the game's canvases and has getters for some of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class AllCanvasManager : MonoBehaviour
{
    public GameObject GardenCanvas;
    public GameObject InventoryCanvas;
    public GameObject MapCanvas;
    public GameObject PauseCanvas;
    public GameObject TaskNotificationCanvas;
    public GameObject BusTicketCanvas;
    public GameObject ChurchMiniGameCanvas;
    public GameObject NPCListCanvas;
    public GameObject SettingCanvas;
    public GameObject UnlockSystemCanvas;

    PlayerInputActions playerInputActions;
    /// <summary>
    /// Close presses since the last reset; a count of 2 or more triggers the force close.
    /// </summary>
    private int CountNum;

    public delegate void ForceCloseAll();
    public static event ForceCloseAll forceCloseAll;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    // Start is called before the first frame update
    void Start()
    {
        CountNum = 0;
        playerInputActions.AllCanvas.Enable();
        playerInputActions.AllCanvas.Close.performed += Close_performed;
        playerInputActions.AllCanvas.ShiftLeft.started += ShiftLeft_started;
    }

    private void OnDestroy()
    {
        // The actions outlive this manager, so they are released with it.
        playerInputActions.AllCanvas.Close.performed -= Close_performed;
        playerInputActions.AllCanvas.ShiftLeft.started -= ShiftLeft_started;
        playerInputActions.AllCanvas.Disable();
    }

    private void ShiftLeft_started(InputAction.CallbackContext obj)
    {
        // Clearing the count and any pending reset timers makes the next Close count as the first
        // press again.
        CountNum = 0;
        try
        {
            StopAllCoroutines();
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        CountNum += 1;
        Debug.Log("Force close called");
        // Example: Close at 0 s gives 1, and Close at 1 s gives 2 and fires; the timer started at
        // 0 s then zeroes the count at 2 s.
        if (CountNum >= 2)
        {
            if (FindObjectOfType<CraftingCanvasManager>() != null)
            {
                Debug.Log("Force close called for craftingCanvasManager");
                FindObjectOfType<PlayerController>().HandleDialogHiding();
                forceCloseAll?.Invoke();
            }
        }
        StartCoroutine(ResetCount());
    }

    IEnumerator ResetCount()
    {
        yield return new WaitForSeconds(2);
        CountNum = 0;
        // This also cancels any later reset timers, so the first timer to finish ends the whole
        // two-press window.
        StopAllCoroutines();
    }

    /// <summary>
    /// There are getters for seven canvases; the task notification, bus ticket and church mini game
    /// canvases have none.
    /// </summary>
    public GameObject GetGardenCanvas()
    {
        return GardenCanvas;
    }

    public GameObject GetInventoryCanvas()
    {
        return InventoryCanvas;
    }

    public GameObject GetMapCanvas()
    {
        return MapCanvas;
    }

    public GameObject GetPauseCanvas()
    {
        return PauseCanvas;
    }

    public GameObject GetNPCListCanvas()
    {
        return NPCListCanvas;
    }

    public GameObject GetSettingsCanvas()
    {
        return SettingCanvas;
    }

    public GameObject GetUnlockSystemCanvas()
    {
        return UnlockSystemCanvas;
    }
}
