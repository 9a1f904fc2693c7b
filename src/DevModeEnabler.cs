/*
 * Watches the DevModeListener actions for a fixed button sequence and, when it is completed,
 * activates DevObject, shows a bat notification and stops listening. The first SwitchLeft press
 * opens a window of ResetTime seconds, after which all counters return to zero. Within that window
 * the counts must be reached in order: 11 SwitchLeft, then 7 Switch, then 5 strong downward Select
 * pushes, then 7 SendToPocket.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class DevModeEnabler : MonoBehaviour
{


    public float ResetTime;


    private bool hasReset;
    /// <summary>
    /// Each counter only grows while the one before it sits exactly at its target, so overshooting
    /// a step stalls the sequence; for example, a 12th SwitchLeft press makes further Switch
    /// presses count for nothing.
    /// </summary>
    private int LBCount;
    private int RBCount;
    private int DownCount;
    private int XCount;

    public GameObject DevObject;

    //Input
    private PlayerInputActions playerInputActions;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    // Start is called before the first frame update
    void Start()
    {
        ResetCounts();


        playerInputActions.DevModeListener.Select.performed += Select_performed;
        playerInputActions.DevModeListener.Switch.performed += Switch_performed;
        playerInputActions.DevModeListener.SwitchLeft.performed += SwitchLeft_performed;
        playerInputActions.DevModeListener.SendToPocket.performed += SendToPocket_performed;

        playerInputActions.DevModeListener.Enable();

    }

    /// <summary>
    /// The seventh press made while DownCount is at 5 completes the sequence.
    /// </summary>
    private void SendToPocket_performed(InputAction.CallbackContext obj)
    {

        if (DownCount == 5)
        {
            XCount = XCount + 1;
            Debug.Log("LBCount: " + LBCount + "  |  RBCount: " + RBCount + "  | DownCount: " + DownCount + "  | XCount: " + XCount);


            if (XCount == 7)
                EnableDevMode();
        }
    }

    /// <summary>
    /// The first press starts the reset timer, and the count includes that press, so 11 presses
    /// must fall within the window.
    /// </summary>
    private void SwitchLeft_performed(InputAction.CallbackContext obj)
    {
        if (!hasReset)
        {
            hasReset = true;
            StartCoroutine(ResetCountViaCoroutine());
        }

        Debug.Log("LBCount: " + LBCount + "  |  RBCount: " + RBCount + "  | DownCount: " + DownCount + "  | XCount: " + XCount);
        LBCount = LBCount + 1;


    }

    private void Switch_performed(InputAction.CallbackContext obj)
    {
        if (LBCount == 11)
        {
            RBCount = RBCount + 1;
            Debug.Log("LBCount: " + LBCount + "  |  RBCount: " + RBCount + "  | DownCount: " + DownCount + "  | XCount: " + XCount);
        }


    }

    /// <summary>
    /// Only a near-full downward push counts: the Vector2's y must be below -0.9.
    /// </summary>
    private void Select_performed(InputAction.CallbackContext obj)
    {
        if (RBCount == 7 && obj.ReadValue<Vector2>().y < -0.9)
        {

            DownCount = DownCount + 1;
            Debug.Log("LBCount: " + LBCount + "  |  RBCount: " + RBCount + "  | DownCount: " + DownCount + "  | XCount: " + XCount);

        }
    }

    /// <summary>
    /// ResetCounts sets hasReset back to false, so the next SwitchLeft press opens a new window.
    /// </summary>
    IEnumerator ResetCountViaCoroutine()
    {
        yield return new WaitForSeconds(ResetTime);
        ResetCounts();


    }

    private void ResetCounts()
    {
        hasReset = false;
        LBCount = 0;
        RBCount = 0;
        DownCount = 0;
        XCount = 0;
        Debug.Log("LBCount: " + LBCount + "  |  RBCount: " + RBCount + "  | DownCount: " + DownCount + "  | XCount: " + XCount);

    }
    private void EnableDevMode()
    {

        Debug.Log("DEV MODE ENABLED");
        HandleBatNotification("WOW!! DEV MODE ENABLED");
        playerInputActions.DevModeListener.Disable();
        DevObject.SetActive(true);
    }


    /// <summary>
    /// Unsubscribes and disables the map so the input object no longer calls into this destroyed
    /// component.
    /// </summary>
    void OnDestroy()
    {
        playerInputActions.DevModeListener.Select.performed -= Select_performed;
        playerInputActions.DevModeListener.Switch.performed -= Switch_performed;
        playerInputActions.DevModeListener.SwitchLeft.performed -= SwitchLeft_performed;
        playerInputActions.DevModeListener.SendToPocket.performed -= SendToPocket_performed;

        playerInputActions.DevModeListener.Disable();
    }

    private void HandleBatNotification(string message)
    {
        FindObjectOfType<BatNotificationManager>().ShowNotification(message);
    }
}
