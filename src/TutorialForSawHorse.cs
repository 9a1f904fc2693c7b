using UnityEngine;

public class TutorialForSawHorse : MonoBehaviour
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
        // Each enable advances the quest dialog by one.
        dialogManager.CurrentQuestDialogNumber += 1;
    }

}
