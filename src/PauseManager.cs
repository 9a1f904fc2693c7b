/*
 * Runs the pause menu's task list. Enabling the object freezes game time, builds one row for each
 * visible task in TaskManager, and lets the player move a selection with the Select axis and
 * toggle tracking with Task. Setup is spread over frames: OnEnable enters the dialog state at
 * once, ShowTasksOnEnable waits one frame before pausing time and enabling input, and LoadNewTasks
 * waits one more frame before filling TaskPanels. Close resumes time and hides the menu, while
 * Switch and SwitchLeft hand over to the inventory or settings canvas. TaskPanels and Selected are
 * shared by the build, navigation and toggle code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.UI;

public class PauseManager : MonoBehaviour
{
    private PlayerInputActions playerInputActions;
    private PlayerController playerController;
    private bool hasStartedQuitting;
    private bool isOpen;
    private float CurrentQuitTime;
    /// <summary>
    /// Seconds. Close_performed resets CurrentQuitTime to this value.
    /// </summary>
    private float TotalQuitTime = 2f;

    /// <summary>
    /// Seconds between accepted up/down steps while the stick is held. It is counted in unscaled
    /// time because timeScale is 0 while the menu is open.
    /// </summary>
    private float ButtonPressDelateTime = 0.1f;

    private List<GameObject> TaskPanels;
    private float TimeRemaingToNextButtonPress;
    /// <summary>
    /// Index into TaskPanels. It is not reset when the menu reopens, so LoadNewTasks highlights the
    /// same index again.
    /// </summary>
    private int Selected;

    public GameObject TaskListPrefab;
    public Vector3 Offset;
    public GameObject ContentBox;
    public ScrollRect scrollRect;
    public GameObject TutorialIndicatorObj;

    [Header("Sound Options")]
    public AudioClip SelectSound;
    public AudioClip TaskToggleSound;

    public Vector2 offset2;

    /// <summary>
    /// Cooldown for the Task toggle. It is set to 1 on each accepted press and counted down in
    /// Update.
    /// </summary>
    private float TaskTimer = 0;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    void Start()
    {
        playerController = FindObjectOfType<PlayerController>();
        playerInputActions.PauseManager.Close.performed += Close_performed;
        playerInputActions.PauseManager.Switch.performed += Switch_performed;
        playerInputActions.PauseManager.SwitchLeft.performed += SwitchLeft_performed;
        playerInputActions.PauseManager.Task.performed += Task_performed;
    }

    private IEnumerator AddEventListenersForPauseManager()
    {
        yield return null;
    }

    private void Task_performed(InputAction.CallbackContext obj)
    {
        // Presses during the cooldown are ignored, so a single press toggles tracking only once.
        if (TaskTimer > 0)
        {
            return;
        }
        TaskTimer = 1f;
        if (isOpen && (Selected <= TaskPanels.Count))
        {
            if (TaskPanels.Count > 0)
            {
                // HandleTrack is called on the row first, and UpdateTaskPanels below then sets the
                // row to match the toggled isTracked value.
                TaskListItemManager StatusManager = this.TaskPanels[Selected].GetComponent<TaskListItemManager>();
                StatusManager.HandleTrack();
                string id = StatusManager.ItemIndex;
                TaskManager taskManager = FindObjectOfType<TaskManager>();
                foreach (SingleTask task in taskManager.singleTasks)
                {
                    if (task.id == id)
                    {
                        // Every task with a matching id is flipped, and the toggle sound plays
                        // once for each match.
                        task.isTracked = !task.isTracked;
                        PlayTaskToggleSound();
                    }
                }

                // TaskManager's tracked state is updated first, then the on-screen task panel and
                // these rows are redrawn from it.
                taskManager.HandleTrackedTasks(id);
                FindObjectOfType<TaskPanelManager>().UpdateTaskList();
                UpdateTaskPanels();
            }
        }
    }

    /// <summary>
    /// Re-syncs each row's track marker with TaskManager by id. A row whose id matches no task is
    /// left unchanged.
    /// </summary>
    private void UpdateTaskPanels()
    {
        TaskManager taskManager = FindObjectOfType<TaskManager>();

        foreach (GameObject go in TaskPanels)
        {

            TaskListItemManager StatusManager = go.GetComponent<TaskListItemManager>();
            string id = StatusManager.ItemIndex;
            foreach (SingleTask task in taskManager.singleTasks)
            {
                if (task.id == id)
                {
                    if (task.isTracked)
                    {
                        StatusManager.HandleTrack();
                    }
                    else
                    {
                        StatusManager.HandleUnTrack();
                    }
                }
            }
        }

    }

    /// <summary>
    /// The input map is disabled before the inventory canvas opens. OpenInventory also resumes
    /// time, and then this object is hidden.
    /// </summary>
    private void Switch_performed(InputAction.CallbackContext obj)
    {
        playerInputActions.PauseManager.Disable();
        OpenInventory(); 
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Does the same hand-off as Switch_performed, but to the settings canvas. Time resumes at
    /// scale 1.
    /// </summary>
    private void SwitchLeft_performed(InputAction.CallbackContext obj)
    {
        playerInputActions.PauseManager.Disable();
        TutorialIndicatorObj.SetActive(false);
        isOpen = false;
        Time.timeScale = 1.0f;
        FindObjectOfType<AllCanvasManager>().GetSettingsCanvas().SetActive(true);
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        playerInputActions.PauseManager.Close.performed -= Close_performed;
        playerInputActions.PauseManager.Switch.performed -= Switch_performed;
        playerInputActions.PauseManager.SwitchLeft.performed -= SwitchLeft_performed;
        playerInputActions.PauseManager.Task.performed -= Task_performed;
    }

    /// <summary>
    /// Reverses the open sequence: clears the quit state, resumes time, ends the player's dialog
    /// state and disables the map before hiding.
    /// </summary>
    private void Close_performed(InputAction.CallbackContext obj)
    {
        isOpen = false;
        hasStartedQuitting = false;
        CurrentQuitTime = TotalQuitTime;
        Time.timeScale = 1.0f;
        this.playerController.HandleDialogHiding();
        playerInputActions.PauseManager.Disable();
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (isOpen)
        {
            // This uses the fixed timestep, which does not change with timeScale. The cooldown
            // therefore keeps running down once per frame even though time is frozen.
            TaskTimer -= Time.fixedDeltaTime;
            Vector2 input = playerInputActions.PauseManager.Select.ReadValue<Vector2>();
            HandleUpDown(input.y);
        }
    }
    private void PlayTaskToggleSound()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        audioSource.clip = TaskToggleSound;
        audioSource.Play();
    }

    private void PlaySelectSound()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        audioSource.clip = SelectSound;
        audioSource.Play();
    }



    private void HandleUpDown(float yAxis)
    {
        if (this.TaskPanels.Count == 0)
        {
            return;
        }

        // Repeat delay: input is ignored while it runs. Holding the stick therefore steps about
        // once every 0.1 s, roughly ten rows per second.
        if (TimeRemaingToNextButtonPress > 0)
        {
            TimeRemaingToNextButtonPress -= Time.unscaledDeltaTime;
            return;
        }

        // Only a near-full tilt counts, so slight stick drift does not move the selection.
        if (yAxis > 0.9f || yAxis < -0.9f)
        {
            TimeRemaingToNextButtonPress = ButtonPressDelateTime;
            int NewItem = 0;
            if (yAxis > 0.9f)
            {
                // Up moves toward index 0. At Selected 0, NewItem becomes -1 and clamps back to 0,
                // which equals Selected, so nothing changes and no sound plays.
                NewItem = Selected - 1;
                NewItem = Mathf.CeilToInt(Mathf.Clamp(NewItem, 0, this.TaskPanels.Count - 1));
            }

            if (yAxis < -0.9f)
            {
                NewItem = Selected + 1;
                // Down moves one row further. At the last row, the clamp holds it at Count - 1.
                NewItem = Mathf.FloorToInt(Mathf.Clamp(NewItem, 0, this.TaskPanels.Count - 1));
            }

            if (NewItem != Selected)
            {
                TaskPanels[Selected].GetComponent<TaskListItemManager>().HandleUnSelect();
                Selected = NewItem;
                TaskPanels[Selected].GetComponent<TaskListItemManager>().HandleSelect();
                // Scrolls the content so the newly selected row comes into view, shifted by
                // offset2.
                scrollRect.content.localPosition = (scrollRect.GetSnapToPositionToBringChildIntoView(TaskPanels[Selected].GetComponent<RectTransform>()) + offset2);

                PlaySelectSound();
            }
        }
    }

    private void OnEnable()
    {
        StartCoroutine(AddEventListenersForPauseManager());
        if (playerController == null)
        {
            playerController = FindObjectOfType<PlayerController>();
        }

        // The player enters the dialog state immediately, one frame before time is frozen.
        playerController.HandleDialogShowing();

        StartCoroutine(ShowTasksOnEnable());

    }

    private IEnumerator ShowTasksOnEnable()
    {
        yield return null;
        // The list is replaced after one frame, time freezes, the map is enabled, and isOpen lets
        // Update start reading the Select axis.
        this.TaskPanels = new List<GameObject>();
        Time.timeScale = 0f;
        playerInputActions.PauseManager.Enable();
        isOpen = true;
        ShowTasks();
    }



    private IEnumerator PausePlayer()
    {
        yield return null;

        if (playerController == null)
        {
            playerController = FindObjectOfType<PlayerController>();
        }

        playerController.HandleDialogShowing();
    }

    private void ShowTasks()
    {
        RemoveOldTasks();
        StartCoroutine(LoadNewTasks());
    }

    /// <summary>
    /// GetComponentInChildren&lt;Transform&gt;() returns ContentBox's own Transform, and
    /// enumerating it yields the direct children. These are collected into a list first and then
    /// destroyed.
    /// </summary>
    private void RemoveOldTasks()
    {
        List<GameObject> Tasks = new List<GameObject>();

        foreach (Transform child in ContentBox.transform.GetComponentInChildren<Transform>())
        {
            Tasks.Add(child.gameObject);
        }

        foreach (GameObject ITask in Tasks)
        {
            Destroy(ITask);
        }

        if (TaskPanels.Count > 0)
        {
            TaskPanels.Clear();
        }
    }

    private IEnumerator LoadNewTasks()
    {
        // Waits one more frame. Destroy takes effect at the end of a frame, so the old rows are
        // gone before the new ones are parented.
        yield return null;
        int ItemNo = 0;
        List<SingleTask> Tasks = FindObjectOfType<TaskManager>().singleTasks;
        // Sorts TaskManager's own list in place. False orders before true, so unfinished tasks
        // come before finished ones. List.Sort is not stable, so the order within each group may
        // change.
        Tasks.Sort(delegate (SingleTask p1, SingleTask p2) { return p1.isDone.CompareTo(p2.isDone); });
        foreach (SingleTask task in Tasks)
        {
            if (task.isVisible)
            {
                GameObject itempanel = Instantiate(TaskListPrefab);
                itempanel.transform.SetParent(this.ContentBox.transform, false);
                // Rows are placed 50 units apart going down from Offset. For example, the third
                // visible task (ItemNo 2) sits at Offset + (0, -100, 0). Hidden tasks do not
                // advance ItemNo, so they leave no gaps.
                itempanel.transform.localPosition = Offset + new Vector3(0, ItemNo * -50, 0);
                // The row label is looked up by task id in the TaskManagerItems string table.
                LocalizedString localizedString = new LocalizedString("TaskManagerItems", task.id);
                itempanel.GetComponentInChildren<Text>().text = localizedString.GetLocalizedString();
                itempanel.GetComponent<TaskListItemManager>().HandleUnSelect();
                itempanel.GetComponent<TaskListItemManager>().UpdateIndex(task.id);

                if (task.isDone)
                {
                    itempanel.GetComponent<TaskListItemManager>().ShowCompleted();
                }

                if (task.isTracked)
                {
                    itempanel.GetComponent<TaskListItemManager>().HandleTrack();
                }

                this.TaskPanels.Add(itempanel);

                ItemNo++;
            }
        }

        if (TaskPanels.Count > 0)
        {
            // Highlights the row at the kept Selected index and scrolls it into view.
            TaskPanels[Selected].GetComponent<TaskListItemManager>().HandleSelect();
            scrollRect.content.localPosition = (scrollRect.GetSnapToPositionToBringChildIntoView(TaskPanels[Selected].GetComponent<RectTransform>()) + offset2);
        }
    }

    /// <summary>
    /// Resumes time and opens the inventory canvas. The caller then hides this object.
    /// </summary>
    private void OpenInventory()
    {
        TutorialIndicatorObj.SetActive(false);
        isOpen = false;
        Time.timeScale = 1.0f;
        FindObjectOfType<AllCanvasManager>().GetInventoryCanvas().SetActive(true);
    }
}
