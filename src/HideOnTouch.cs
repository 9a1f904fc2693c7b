/*
 * Deactivates this object whenever it is enabled on the AndroidTouch platform.
 */
using UnityEngine;

public class HideOnTouch : MonoBehaviour
{
    
    private void OnEnable()
    {
        if (PlatformManager.Platform == PlatformManager.Platforms.AndroidTouch)
        {
            gameObject.SetActive(false);
        }
    }
}
