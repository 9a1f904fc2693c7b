/*
 * Forwards the dialog canvas's next and cancel button clicks to every assigned DialogManager, in
 * array order.
 */
using UnityEngine;

public class DialogCanvasEventHandler : MonoBehaviour
{
    public DialogManager[] dialogManagers;
    public void NextButtonClick()
    {
        foreach (var item in dialogManagers)
        {
            item.GotoNextDialog();
        }
    }

    public void CancelButtonClick()
    {
        foreach (var item in dialogManagers)
        {
            item.HideDialog();
        }
    }
}
