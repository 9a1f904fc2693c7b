using UnityEngine;

public class LoadTimer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Game sounds are allowed only once this object has started.
        PlatformManager.CanMakeSounds = true;

    }

}
