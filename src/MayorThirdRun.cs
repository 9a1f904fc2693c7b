using UnityEngine;

public class MayorThirdRun : MonoBehaviour
{

    public MarkerHandler markerHandler;

    public DialogManager MayorDialogManager;
    public int CurrentQuestDialogNumber;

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
        if (markerHandler != null)
        {
            markerHandler.enabled = true;
        }
        // Unlike MayorSecondRun, this overwrites the quest dialog number even if it is already
        // further along.
        MayorDialogManager.CurrentQuestDialogNumber = CurrentQuestDialogNumber;
    }
}
