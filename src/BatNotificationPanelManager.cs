/*
 * Deactivates its own GameObject when HandleClose is called, which hides that panel.
 */
using UnityEngine;

public class BatNotificationPanelManager : MonoBehaviour
{
    public void HandleClose()
    {
        this.gameObject.SetActive(false);
    }
}
