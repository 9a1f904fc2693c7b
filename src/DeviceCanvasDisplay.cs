/*
 * At Start, keeps this object active only when PlatformManager.Platform equals showOnPlatform.
 */
using UnityEngine;

public class DeviceCanvasDisplay : MonoBehaviour
{
    public int showOnPlatform;
    void Start()
    {
        if (PlatformManager.Platform == showOnPlatform)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
