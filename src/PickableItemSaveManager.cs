using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// This component has no behaviour.
/// </summary>
public class PickableItemSaveManager : MonoBehaviour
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
