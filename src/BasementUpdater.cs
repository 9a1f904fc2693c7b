/*
 * When enabled, opens the scene's basement door and applies its open look at once.
 */
using UnityEngine;

public class BasementUpdater : MonoBehaviour
{
    private void OnEnable()
    {
        var basementDoorManager = FindObjectOfType<BasementDoorManager>();
        basementDoorManager.isOpen = true;
        basementDoorManager.UpdateBasementDoor();
    }
}
