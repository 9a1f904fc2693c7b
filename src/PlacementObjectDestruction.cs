using UnityEngine;

/// <summary>
/// Meant to be called from an animation event at the end of the destruction clip, which removes the
/// object.
/// </summary>
public class PlacementObjectDestruction : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void OnAnimationComplete()
    {
        Destroy(this.gameObject);
    }
}
