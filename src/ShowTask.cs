/*
 * Each time this component is enabled with a non-empty TaskId, it asks the scene's TaskManager to
 * show that task, either at once or, when hasDelay is set, after delayTime seconds.
 */
using UnityEngine;

public class ShowTask : MonoBehaviour
{
    public string TaskId;

    [Header("Delay Parameters")]
    public bool hasDelay;
    public float delayTime;

    private void OnEnable()
    {
        if (TaskId != "")
        {
            if (hasDelay)
            {
                StartCoroutine(ShowDelayedTask());
            }
            else
            {
                FindObjectOfType<TaskManager>().ShowTask(TaskId);
            }
        }
    }
    
    System.Collections.IEnumerator ShowDelayedTask()
    {
        // The wait uses scaled time, and deactivating the GameObject stops the coroutine before
        // ShowTask is called.
        yield return new WaitForSeconds(delayTime);
        FindObjectOfType<TaskManager>().ShowTask(TaskId);
    }
}
