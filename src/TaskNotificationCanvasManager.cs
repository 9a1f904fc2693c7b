/*
 * Shows a task notification that hides itself after three seconds, or earlier on Close. Enabling
 * the object enables its own input map and starts the hide timer, and either path disables the map
 * and deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class TaskNotificationCanvasManager : MonoBehaviour
{
    PlayerInputActions playerInputActions;
    public Text NotificationText;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    // Start is called before the first frame update
    void Start()
    {
        playerInputActions.TaskNotificationCanvasManager.Close.performed += Close_performed;
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        // Deactivating the object below stops every coroutine running on it, including the pending
        // hide.
        StopCoroutine(HideTaskNotificationCanvas());
        playerInputActions.TaskNotificationCanvasManager.Disable();
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnEnable()
    {
        playerInputActions.TaskNotificationCanvasManager.Enable();
        StartCoroutine(HideTaskNotificationCanvas());
    }

    public void UpdateText(string text, bool type)
    {
        NotificationText.text = text;
    }

    IEnumerator HideTaskNotificationCanvas()
    {
        // WaitForSeconds uses scaled time, so at timeScale 0 the notification stays until Close or
        // until time resumes.
        yield return new WaitForSeconds(3);
        playerInputActions.TaskNotificationCanvasManager.Disable();
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        playerInputActions.TaskNotificationCanvasManager.Close.performed -= Close_performed;
    }
}
