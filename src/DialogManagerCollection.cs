using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's DialogManagers, listed here because they sit on mostly inactive objects; saving and
/// loading keep each one's CurrentQuestDialogNumber by NPCName.
/// </summary>
public class DialogManagerCollection : MonoBehaviour
{
    public List<DialogManager> dialogManagers = new List<DialogManager>();
}
