using UnityEngine;

public class PillarUpgradeBatDialogSelector : MonoBehaviour
{
    public DialogManager dialogManager;
    public UpgradeManager upgradeManager;
    public int SuccessDialogNum;
    public int FailDialogNum;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // Any mended level (1 and up) picks the success dialog; level 0 the fail line.
            if (upgradeManager.UpgradeLevel >= 1)
            {
                dialogManager.CurrentQuestDialogNumber = SuccessDialogNum;
            }
            else
            {
                dialogManager.CurrentQuestDialogNumber = FailDialogNum;
            }
        }
    }
}
