/*
 * Holds sprites that UpgradeTracker shows in place of the upgrade items' sprites, indexed by
 * level.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeManagerAlternateSprites : MonoBehaviour
{
    public List<Sprite> alternateSprites;
}
