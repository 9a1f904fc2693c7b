/*
 * Applies an upgrade when enabled. It swaps ObjectToUpgrade's sprite and bumps its UpgradeTracker
 * level. It also activates every listed object and raises the manager's UpgradeLevel by one,
 * capped at the number of upgrade items. Finally it lets a PillarUpdater on this object check the
 * castle upgrade.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeFinalizer : MonoBehaviour
{
    public List<GameObject> GMToActivate;
    public Sprite newSprite;
    public SpriteRenderer ObjectToUpgrade;
    public UpgradeManager upgradeManager;

    private void OnEnable()
    {
        int currentUpgradeNumber = upgradeManager.UpgradeLevel;
        ObjectToUpgrade.sprite = newSprite;
        UpgradeTracker upgradeTracker = ObjectToUpgrade.gameObject.GetComponent<UpgradeTracker>();
        // Without a tracker it logs an error and still finishes the remaining steps.
        if (upgradeTracker==null)
        {
            Debug.LogError("Need to add UpgradeTracker Script");
        }
        else
        {
            upgradeTracker.CurrentLevel = upgradeTracker.CurrentLevel + 1;
        }

        foreach (var gm in GMToActivate)
        {
            gm.SetActive(true);
        }
        currentUpgradeNumber += 1;
        // With 3 upgrade items, level 3 stays 3, which is the value UpgradeManager treats as the
        // maximum.
        upgradeManager.UpgradeLevel = Mathf.Min(currentUpgradeNumber, upgradeManager.upgradeItems.Count);
        PillarUpdater pillarUpdater = GetComponent<PillarUpdater>();
        if (pillarUpdater!=null)
        {
            pillarUpdater.CheckForCastleUpgrade();
        }
    }
}
