/*
 * Once enabled, waits until the dialog manager has no more dialogs. Two seconds later it updates
 * the quest text, enables the Target component on Target and destroys itself. Update clears
 * isOpen, so the coroutine starts only once per enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FarmerFirstRun : MonoBehaviour
{
    bool isOpen = false;
    public DialogManager dialogManager;

    public GameObject Target;

    private void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (isOpen && !dialogManager.HasMoreDialogs())
        {
            StartCoroutine(ResetTarget());
            isOpen = false;
        }
    }

    IEnumerator ResetTarget() {
        yield return new WaitForSeconds(2);
        FindObjectOfType<QuestManager>().UpdateQuest("Go to the castle");
        Target.GetComponent<Target>().enabled = true;
        Destroy(gameObject);
    }

    private void OnEnable()
    {
        isOpen = true;
    }
}
