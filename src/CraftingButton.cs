using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no behaviour of its own; the crafting button's logic is handled elsewhere.
/// </summary>
public class CraftingButton : MonoBehaviour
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
