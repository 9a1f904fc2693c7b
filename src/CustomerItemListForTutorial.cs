using UnityEngine;

/// <summary>
/// Holds no fields or logic; it exists only as a component type.
/// </summary>
public class CustomerItemListForTutorial : MonoBehaviour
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
