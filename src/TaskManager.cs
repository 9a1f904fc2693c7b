/*
 * Keeps the task list with done, visible and tracked flags and updates it by task id. ShowTask
 * makes an unfinished task visible and tracked, trims the tracked tasks toward TotalTrackedTasks
 * and posts a localized notification. CompleteTask marks a task done and untracked and copies the
 * done flag into the NPC task lists. UI refreshes run as coroutines that wait one frame and then
 * look up TaskPanelManager or BatNotificationManager in the scene. IsTaskDone lets other code
 * query a task by id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class TaskManager : MonoBehaviour
{
    /// <summary>
    /// Most tracked tasks allowed at once; HandleTrackedTasks trims back toward it.
    /// </summary>
    public int TotalTrackedTasks=1;
    public List<SingleTask> singleTasks;

    [Header("NPCTaskCanvas")]
    public List<NPCTaskManager> nPCTaskManagers;
    public void ShowTask(string _id)
    {
        // Every task with this id is handled, so duplicate ids each trigger a notification.
        foreach (SingleTask task in singleTasks)
        {
            if (task.id == _id)
            {
                // Completed tasks are never reopened, but the list still refreshes below.
                if (task.isDone == false)
                {
                    task.isDone = false;
                    task.isVisible = true;
                    task.isTracked = true;
                    // Runs after isTracked is set, so the new task counts toward the total but is
                    // never the one untracked. Example: with limit 1 and task A tracked, showing B
                    // gives a count of 2, so A is untracked.
                    HandleTrackedTasks(_id);
                    // The task id doubles as the key in the TaskManagerItems string table.
                    LocalizedString localizedString = new LocalizedString("TaskManagerItems", task.id);
                    StartCoroutine(ShowTaskNotification(localizedString.GetLocalizedString(), false));
                }
            }
        }

        StartCoroutine(ShowTaskList());
    }
    /// <summary>
    /// When over the limit, untracks the first tracked task in list order other than _id, the task
    /// just shown or toggled. Only one is dropped per call: a limit of 1 with 3 tracked leaves 2.
    /// </summary>
    public void HandleTrackedTasks(string _id = null) 
    {
        // Stays -1 until a tracked task other than _id is found.
        int CurrentTracked = -1;
        int totalTrackedTasksCount = 0;
        int i = 0;
        foreach (SingleTask task in singleTasks)
        {
            if (task.isTracked == true)
            {
                totalTrackedTasksCount++;
                if(CurrentTracked == -1 && task.id != _id)
                {
                    CurrentTracked = i;
                }
            }
            i++;
        }

        if(totalTrackedTasksCount > TotalTrackedTasks)
        {
            singleTasks[CurrentTracked].isTracked = false;
        }
    }

    public void CompleteTask(string _id)
    {
        foreach (SingleTask task in singleTasks)
        {
            if (task.id == _id)
            {
                // Completing a task also untracks it, freeing a tracked slot.
                task.isDone = true;
                task.isTracked = false;
                StartCoroutine(ShowTaskList());
                // Copies the done state to every NPC task with this id in all NPCTaskManagers.
                UpdateNPCTaskCanvas(_id);
            }
        }
    }

    void UpdateNPCTaskCanvas(string _id)
    {
        foreach(NPCTaskManager nPCTaskManager in nPCTaskManagers)
        {
            foreach (NPCTasks task in nPCTaskManager.nPCTasks)
            {
                if (task.id == _id)
                {
                    task.isDone = true;
                }
            }
        }
    } 

    /// <summary>
    /// Waits a frame, then looks up TaskPanelManager, which must exist in the scene, so flag
    /// changes made this frame are drawn.
    /// </summary>
    IEnumerator ShowTaskList()
    {
        yield return null;
        FindObjectOfType<TaskPanelManager>().UpdateTaskList();
    }

    IEnumerator ShowTaskNotification(string taskText, bool type)
    {
        yield return null;
        // The newtaskMessage entry receives the localized task name through its taskText argument.
        LocalizedString newtaskMessage = new LocalizedString("MainCityUI", "newtaskMessage");
        Dictionary<string, string> argumentValues = new Dictionary<string, string>
        {
            {"taskText", taskText }
        };
        newtaskMessage.Arguments = new object[] { argumentValues };
        FindObjectOfType<BatNotificationManager>().ShowNotification(newtaskMessage.GetLocalizedString());
    }

    /// <summary>
    /// Returns the flag of the first matching task; an unknown id counts as not done.
    /// </summary>
    public bool IsTaskDone(string _id)
    {
        foreach (SingleTask task in singleTasks)
        {
            if (task.id == _id)
            {
                return task.isDone;
            }
        }
        return false;
    }
}

/// <summary>
/// Serializable with public fields, so the task list can be edited in the Inspector.
/// </summary>
[Serializable]
public class SingleTask
{
    public string id;
    public string TextToShow;
    public bool isDone;
    public bool isVisible;
    public bool isTracked;
}
