/*
 * On each enable, it tells the trunk items canvas to handle its enable and switches off that
 * canvas's marker handler.
 */
using UnityEngine;

public class TrunkOpener : MonoBehaviour
{
    public TrunkItemsCanvasManager TrunkItemsCanvasManagerObject;

    private void OnEnable()
    {
        TrunkItemsCanvasManagerObject.HandleEnable();
        TrunkItemsCanvasManagerObject.GetComponent<MarkerHandler>().DisableScript();
    }
}
