/*
 * Marks the task named by TaskId complete each time this object is enabled.
 */
using UnityEngine;

public class CompleteTask : MonoBehaviour
{
    public string TaskId;

    void OnEnable() {
        FindObjectOfType<TaskManager>().CompleteTask(TaskId);
    }
}
