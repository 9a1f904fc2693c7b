/*
 * Opening point for one building's upgrades. On enable it either reports that the last level is
 * reached and disables itself, or waits one frame. It then copies the current level's required
 * items and sprite into the UpgradeCanvasManager and points the canvas back to this manager.
 * Finally it shows the canvas and disables itself. HandleUpdate activates the current level's
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class UpgradeManager : MonoBehaviour
{
    public string UpgradeName;
    public string UpgradeID;
    public int UpgradeLevel;
    public List<UpgradeItem> upgradeItems;
    public UpgradeCanvasManager upgradeCanvasManager;

    public bool GoUpdateInDebug;

    bool isOpen;

    void HandleBatNotification(string message)
    {
        FindObjectOfType<BatNotificationManager>().ShowNotification(message);
    }

    private void OnEnable()
    {
        // UpgradeLevel indexes upgradeItems, so equal to the count means no entry is left; for
        // example, 3 items at level 3.
        if (upgradeItems.Count==UpgradeLevel)
        {
            LocalizedString localKey = new LocalizedString("MainCityUI", "MaxUpgradeLevelAchieved");
            HandleBatNotification(localKey.GetLocalizedString());
            gameObject.SetActive(false);
            return;
        }
        isOpen = true;
        StartCoroutine(UpgradeCanvasEnable());
    }

    IEnumerator UpgradeCanvasEnable()
    {
        yield return null;
        upgradeCanvasManager.itemname = UpgradeName;
        // A fresh list, so the canvas clearing it later leaves upgradeItems intact.
        upgradeCanvasManager.lightItems = new List<LightItem>();
        foreach (var item in upgradeItems[UpgradeLevel].items)
        {
            upgradeCanvasManager.lightItems.Add(item);
        }
        upgradeCanvasManager.upgradeSprite = upgradeItems[UpgradeLevel].upgradeSprite;
        // Returns the first UpgradeManager on this object.
        upgradeCanvasManager.upgradeManager = gameObject.GetComponent<UpgradeManager>();
        upgradeCanvasManager.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        isOpen = false;
    }

    public void HandleUpdate()
    {
        upgradeItems[UpgradeLevel].GameObjectToActivate.SetActive(true);
    }

}
