/*
 * Serializable record that links an NPC name to an int quest dialog number.
 */
using UnityEngine;
[System.Serializable]
public class DialogManagerProfile
{
    public string NPCName;
    public int CurrentQuestDialogNumber;
}
