using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no behaviour; Start and Update are empty.
/// </summary>
public class PhoneItemQuantityManager : MonoBehaviour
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
