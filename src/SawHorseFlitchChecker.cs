/*
 * When the player enters this trigger, sets the quest dialog number to the success or the fail
 * value, depending on how much Flitch the player carries.
 */
using UnityEngine;

public class SawHorseFlitchChecker : MonoBehaviour
{
    public DialogManager dialogManager;
    public int SuccessDialogNumber;
    public int FailDialogNumber;

    // Start is called before the first frame update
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
            PlayerController playerController = FindObjectOfType<PlayerController>();
            ItemManager itemManager = playerController.GetComponent<ItemManager>();

            // Five or more Flitch selects success; four or fewer, or none held at all, selects the
            // fail number.
            if (itemManager.hasItem("Flitch") && itemManager.GetItemQuantity("Flitch") >= 5)
            {
                dialogManager.CurrentQuestDialogNumber = SuccessDialogNumber;
            }
            else
            {
                dialogManager.CurrentQuestDialogNumber = FailDialogNumber;
            }
        }
    }
}
