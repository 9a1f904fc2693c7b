/*
 * Re-enables the character mover and advances the quest dialog number by one.
 */
using UnityEngine;

public class SawHorseBatTracker : MonoBehaviour
{
    public DialogManager dialogManager;
    public CharacterMover characterMover;

    public void HandleSawHorseCreation()
    {
        characterMover.enabled = true;
        dialogManager.CurrentQuestDialogNumber++;
    }
}
