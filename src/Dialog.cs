/*
 * Serializable data for one dialog entry: its text pages, exit and quest flags, and an object
 * reference.
 */
using UnityEngine;

[System.Serializable]
public class Dialog
{
    public string textID;
    [TextArea(3, 10)]
    public string[] text;
    public bool hasExit;
    public bool hasQuest;
    public string questString;
    public bool isQuestCompletedByOtherItem;
    public GameObject GMToEnable;
}
