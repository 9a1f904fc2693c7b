using UnityEngine;

public class TutorialForTimberStockPile : MonoBehaviour
{

    public MarkerHandler markerHandler;
    public DialogManager dialogManager;
    public CharacterMover characterMover;
    public GameObject tutorialIndicator;
    public GameObject BatTutorialIndicator;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Called when logs are deposited: advances the dialog, brings back the marker and hands the
    /// indicator to the bat.
    /// </summary>
    public void HandleLogDeposit()
    {
        dialogManager.CurrentQuestDialogNumber += 1;
        markerHandler.enabled = true;
        tutorialIndicator.SetActive(false);

        BatTutorialIndicator.SetActive(true);
    }


    private void OnEnable()
    {
        // Needs a TimberStockPileManager on this object or a parent; its marker stays hidden until
        // a deposit.
        GetComponentInParent<TimberStockPileManager>().HasTutorial = true;
        markerHandler.enabled = false;
    }
}
