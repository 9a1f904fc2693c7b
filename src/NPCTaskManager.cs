/*
 * Shows an NPC's task progress as a fill amount. Each time the object is enabled, the isDone flags
 * of its listed tasks are first copied from the scene's TaskManager, then FillImage.fillAmount is
 * set to done divided by total. For example, 2 of 5 done gives 0.4, and an empty list gives 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NPCTaskManager : MonoBehaviour
{
    public List<NPCTasks> nPCTasks;
    public Image FillImage;
    public bool isDebug;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void UpdateTaskLists()
    {
        TaskManager taskManager = FindObjectOfType<TaskManager>();

        foreach (NPCTasks task in nPCTasks)
        {
            foreach (SingleTask singletask in taskManager.singleTasks)
            {
                // Tasks are matched by id. A task with no match in TaskManager keeps its previous
                // isDone, and when ids repeat, the last match wins.
                if (task.id == singletask.id)
                {
                    task.isDone = singletask.isDone;
                }
            }
        }
    }

    private void OnEnable()
    {
        UpdateTaskLists();
        int count = 0;
        foreach (NPCTasks task in nPCTasks)
        {
            count += (task.isDone) ? 1 : 0;
        }

        // This check comes before the division, so an empty list gives 0 instead of the NaN that
        // float 0/0 would produce.
        if (nPCTasks.Count == 0)
        {
            this.FillImage.fillAmount = 0;
            return;
        }

        if (isDebug)
        {
            Debug.Log("FillImage.fillAmount: " + count.ToString() + "/" + nPCTasks.Count.ToString() + " = " + ((float)count / (float)nPCTasks.Count).ToString());
        }
        this.FillImage.fillAmount = ((float)count / (float)nPCTasks.Count);

    }
}

[System.Serializable]
public class NPCTasks
{
    public string id;
    public bool isDone;
}
