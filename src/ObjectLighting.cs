using UnityEngine;

/// <summary>
/// Has no behaviour. Attaching it changes nothing.
/// </summary>
public class ObjectLighting : MonoBehaviour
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
