/*
 * When the player leaves the trigger, selects the dialog of this NPC's witch reset quest.
 */
using UnityEngine;

public class ResetWItchDialogue : MonoBehaviour
{
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            GetComponent<NPCHandler>().HandleNpcQuest("WITCH_RESET_DIALOGUE");
        }
    }
}
