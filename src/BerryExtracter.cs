/*
 * On enable, harvests the linked bush, then deactivates itself so each activation harvests once.
 */
using UnityEngine;

public class BerryExtracter : MonoBehaviour
{
    public BerryManager berryManager;

    private void OnEnable()
    {
        berryManager.ExtractBerries();
        gameObject.SetActive(false);
    }
}
