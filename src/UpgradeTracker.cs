/*
 * Restores an upgradable object's look from a stored level. UpdateSprite copies CurrentLevel into
 * the manager's UpgradeLevel. From level 1 upward it shows the sprite at index CurrentLevel - 1,
 * taken from UpgradeManagerAlternateSprites when present, otherwise from the manager's upgrade
 * items.
 */
using UnityEngine;

public class UpgradeTracker : MonoBehaviour
{
    public int SaveId;
    public int CurrentLevel;
    public UpgradeManager upgradeManager;
    public void UpdateSprite()
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        upgradeManager.UpgradeLevel = CurrentLevel;
        bool isAlternateSpriteManager = false;

        UpgradeManagerAlternateSprites alternateSpriteManager =GetComponent<UpgradeManagerAlternateSprites>();
        if (alternateSpriteManager!=null)
        {
            isAlternateSpriteManager = true;
        }

        if (spriteRenderer!=null)
        {
            // Level 0 keeps the current sprite; level 2 uses index 1.
            int level= CurrentLevel - 1 < 0 ? 0 : CurrentLevel - 1;
            if (CurrentLevel-1>=0)
            {
                if (isAlternateSpriteManager)
                {
                    spriteRenderer.sprite = alternateSpriteManager.alternateSprites[level];
                }
                else
                {
                    spriteRenderer.sprite = upgradeManager.upgradeItems[level].upgradeSprite;
                }
            }

        }
    }
}
