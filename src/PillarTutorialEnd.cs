using UnityEngine;

public class PillarTutorialEnd : MonoBehaviour
{

    public DialogManager dialogManager;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnEnable()
    {
        // Each enable advances the quest dialog by one, so enabling it twice skips a step.
        dialogManager.CurrentQuestDialogNumber += 1;
    }
}
