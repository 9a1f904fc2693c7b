using UnityEngine;

public class MayorSecondRun : MonoBehaviour
{
    [Header("Dialog Options")]
    public DialogManager dialogManager;
    public int CurrentQuestDialogNum;

    [Header("GameObjects to show")]
    public MarkerHandler markerHandler;

    private void OnEnable()
    {
        // Only moves the quest dialog forward, never back, and restarts its line counter at zero
        // when it does.
        if (dialogManager.CurrentQuestDialogNumber < CurrentQuestDialogNum)
        {
            dialogManager.CurrentQuestDialogNumber = CurrentQuestDialogNum;
            dialogManager.CurrentDialogNumber = 0;
        }
        
    }

}
