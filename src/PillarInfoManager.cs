using UnityEngine;

/// <summary>
/// Keeps a UI element over a pillar while showing, using screen coordinates plus Offset.
/// </summary>
public class PillarInfoManager : MonoBehaviour
{
    public bool isShowing;
    public GameObject PillarGameObject;
    public Vector3 Offset;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (isShowing)
        {
            // Camera.main must exist; the result is in pixels, so Offset is in pixels too.
            this.transform.position = Camera.main.WorldToScreenPoint(PillarGameObject.transform.position) + Offset;
        }
    }

    public void ShowPillarInfo(GameObject gm)
    {
        PillarGameObject = gm;
        isShowing = true;
    }

    public void HidePillarInfo()
    {
        isShowing = false;
    }
}
