/*
 * Rebuilds the on-screen list of tracked tasks. Old rows, meaning children without a Button, are
 * destroyed at once and again one frame later. Then one localized text row is stacked for each
 * task from TaskManager that is visible, tracked and not done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public class TaskPanelManager : MonoBehaviour
{
    public GameObject TextPrefab;
    public Vector3 Offset;
    private bool isOpen;

    public void UpdateTaskList()
    {
        RemoveOldTasks();
        StartCoroutine(LoadNewTasks());
    }

    private void RemoveOldTasks()
    {
        var list = new List<GameObject>();
        // GetComponentInChildren<Transform> returns this object's own transform, so the loop walks
        // its direct children and collects them before any are destroyed.
        foreach (Transform child in transform.GetComponentInChildren<Transform>())
        {
            list.Add(child.gameObject);
        }

        foreach (var obj in list)
        {
            // Children carrying a Button are kept, so buttons placed under the panel survive each
            // rebuild.
            if (obj.GetComponent<Button>() == null)
            {
                Destroy(obj);
            }
        }
    }

    IEnumerator LoadNewTasks()
    {
        // Destroy takes effect at the end of the frame, so waiting one frame lets the old rows go
        // before new ones are added; rows a second update added this frame go too.
        yield return null;
        RemoveOldTasks();
        var count = 0;
        foreach (var task in FindObjectOfType<TaskManager>().singleTasks)
        {

            if (task.isVisible && !task.isDone && task.isTracked)
            {
                var singleTask = Instantiate(TextPrefab);
                singleTask.transform.SetParent(transform, false);
                // Rows stack downward 80 units apart from Offset, so the third row sits at
                // Offset.y - 160.
                singleTask.transform.localPosition = Offset + new Vector3(0, count * -80, 0);
                // The task id is the key into the TaskManagerItems string table for the current
                // locale.
                LocalizedString taskText = new LocalizedString("TaskManagerItems", task.id);
                singleTask.GetComponentInChildren<Text>().text = taskText.GetLocalizedString();
                count += 1;
            }
        }
    }

    public void ShowTasks()
    {
        RemoveOldTasks();
        StartCoroutine(LoadNewTasks());
        isOpen = true;
    }
}
