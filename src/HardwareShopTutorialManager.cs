/*
 * Waits for the static first-axe-destroyed event and, the first time it fires, enables an optional
 * Target component and shows the hardware shop tutorial indicator.
 */
using UnityEngine;

public class HardwareShopTutorialManager : MonoBehaviour
{
    public bool hasShownAlready;
    public GameObject HardwareShopTutorialIndicator;

    // Start is called before the first frame update
    void Start()
    {
        var playerController = FindObjectOfType<PlayerControllerManager>().playerController;
        ItemManager itemManager = playerController.GetComponent<ItemManager>();

        ItemManager.onFirstAxeDestroyed += ItemManager_onFirstAxeDestroyed;
    }

    private void OnDestroy()
    {
        ItemManager.onFirstAxeDestroyed -= ItemManager_onFirstAxeDestroyed;
    }

    private void ItemManager_onFirstAxeDestroyed()
    {
        // hasShownAlready is public, so a true value set beforehand suppresses the indicator
        // entirely.
        if (hasShownAlready)
        {
            return;
        }

        hasShownAlready = true;
        var target = GetComponent<Target>();
        if (target != null)
        {
            target.enabled= true;
        }
        HardwareShopTutorialIndicator.SetActive(true);
    }
}
