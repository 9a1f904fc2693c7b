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
            // Only upgrade level exactly 1 picks the success dialog; higher levels get the fail
            // line too.
            if (upgradeManager.UpgradeLevel == 1)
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
