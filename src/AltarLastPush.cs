using System.Collections.Generic;
using UnityEngine;

public class AltarLastPush : MonoBehaviour
{
    public bool ShowLast;
    public List<GameObject> gameObjectsToEnable;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Setting ShowLast from outside triggers one activation on the next frame, then clears
        // itself.
        if (ShowLast)
        {
            ShowLast = false;
            HandleLastUpdate();
        }
    }

    private void HandleLastUpdate()
    {
        foreach(GameObject gameObject in gameObjectsToEnable)
        {
            gameObject.SetActive(true);
        }
    }
}
