using UnityEngine;

/// <summary>
/// Empty component that does no work in the code shown.
/// </summary>
public class ShowOnPlatform : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
