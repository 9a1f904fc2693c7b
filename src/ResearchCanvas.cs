using UnityEngine;

/// <summary>
/// Holds no state or logic, and both Unity callbacks are empty.
/// </summary>
public class ResearchCanvas : MonoBehaviour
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
